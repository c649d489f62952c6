/*
 * Generates a validator config per selected class and one shared error dictionary XML for the
 * whole run. Execute sets the class state, AddRules walks the members, and GetPropertyRule builds
 * each property's rule block while appending error entries to errorDictionaryFile as a side
 * effect. Error ids join prependStateNumber, which starts at prependStateNumberStart and rises per
 * class, with a three-digit per-class counter errorIdCount.
 */
namespace WebViewGenerator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Core;


    public class ValidatorFileGenerator
    {
        private const string ERROR_DATE_MESSAGE = "{FIELD_NAME} must be in the form a date, i.e. 12/21/2009.";
        /// <summary>
        /// In the entry, {FIELD_NAME} becomes the lowercased class_property name, not the display
        /// name used in the message.
        /// </summary>
        private const string ERROR_DEFINITION = "\t<Error id=\"{ERROR_ID}\" type=\"validation\" formField=\"{FIELD_NAME}\">{MESSAGE}</Error>";
        private const string ERROR_DICTIONARY_DIRECTORY = "GeneratedFiles/Web/Content/v1/us/";
        private const string ERROR_FLOAT_MESSAGE = "{FIELD_NAME} must be in a form of a decimal number.";
        private const string ERROR_INT_MESSAGE = "{FIELD_NAME} must be in a form of an integer.";
        private const string REGEXP_RULE = "\t\t\t<regex field=\"{PROPERTY_NAME_LOWER}\" ErrorId=\"{ERROR_ID}\">\r\n\t\t\t\t<properties>\r\n\t\t\t\t\t<pattern>{REGEXP}</pattern>\r\n\t\t\t\t</properties>\r\n\t\t\t</regex>";
        /// <summary>
        /// Wraps the type-specific regex together with a second regex requiring at least one
        /// non-whitespace character, both under an and element; that second check carries the fixed
        /// ErrorId 100.
        /// </summary>
        private const string REQUIRED_RULE = "\t\t<and>\r\n{REGEXP_RULE}\r\n\t\t\t<regex field=\"{PROPERTY_NAME_LOWER}\" ErrorId=\"100\">\r\n\t\t\t\t<properties>\r\n\t\t\t\t\t<pattern>\\S</pattern>\r\n\t\t\t\t</properties>\r\n\t\t\t</regex>\r\n\t\t</and>";
        private const string VALIDATOR_DIRECTORY = "GeneratedFiles/Web/Validators/";
        private Type classType;
        private string currentClass = "";
        private string errorDictionaryFile;
        /// <summary>
        /// Counter for ids within one class; Execute zeroes it after each class.
        /// </summary>
        private int errorIdCount;
        private int prependStateNumber;
        private string validatorFile;


        public ValidatorFileGenerator()
        {}


        public ValidatorFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames, int prependStateNumberStart)
        {
            TextReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/TemplateFiles/ValidatorFile.template");
            string content = file.ReadToEnd();
            prependStateNumber = prependStateNumberStart;
            // Entries are appended by GetPropertyRule between this opening tag and the closing tag
            // added after the loop.
            errorDictionaryFile = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>\r\n<ErrorList>";
            TextWriter writer;
            string className, expressions;
            foreach (string selectedClassName in selectedClassNames)
            {
                validatorFile = content;
                classType = Assembly.GetType(selectedClassName);
                className = classType.Name;

                // Written for every class, even one whose members produce no rules.
                errorDictionaryFile += Environment.NewLine + "<!-- " + className + " Messages -->" + Environment.NewLine;

                // GetPropertyRule builds field names from currentClass and reads classType, so
                // both must be set before AddRules.
                currentClass = className;
                validatorFile = validatorFile.Replace("{CLASS_NAME}", className);
                validatorFile = validatorFile.Replace("{CLASS_NAME_UPPER}", className.ToUpper());
                validatorFile = validatorFile.Replace("{CLASS_NAME_LOWER}", className.ToLower());
                expressions = AddRules();
                // When no member yields a rule, no validator file is written for the class.
                if (!string.IsNullOrEmpty(expressions))
                {
                    validatorFile = validatorFile.Replace("{EXPRESSIONS}", expressions);
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + VALIDATOR_DIRECTORY);
                    writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + VALIDATOR_DIRECTORY + className + ".validators.config");
                    writer.Write(validatorFile);
                    writer.Flush();
                    writer.Close();
                }
                // Advanced whether or not a file was written, so the class at position k (counting
                // from 0) uses prependStateNumberStart + k.
                prependStateNumber++;
                errorIdCount = 0;
            }

            errorDictionaryFile += "</ErrorList>";
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + ERROR_DICTIONARY_DIRECTORY);
            // Example: prependStateNumberStart 2 writes ErrorDictionary.2.xml, containing the
            // entries of every class in this run.
            writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "GeneratedFiles/Web/Content/v1/us/ErrorDictionary." + prependStateNumberStart + ".xml");
            writer.Write(errorDictionaryFile);
            writer.Flush();
            writer.Close();
        }


        /// <summary>
        /// Skips Id and Version by name, then concatenates each non-empty rule followed by a line
        /// break; non-property members yield an empty rule.
        /// </summary>
        private string AddRules()
        {
            string parsedContent = "";
            string validate;
            foreach (MemberInfo info in classType.GetMembers())
            {
                if (info.Name == "Id" || info.Name == "Version")
                    continue;
                validate = GetPropertyRule(info);
                if (!string.IsNullOrEmpty(validate))
                    parsedContent += validate + Environment.NewLine;
            }

            return parsedContent;
        }


        private string GetPropertyRule(MemberInfo member)
        {
            string parsedContent = "";
            bool isOkay = true;
            if (member.MemberType == MemberTypes.Property)
            {
                Type type = Utilities.GetRealTypeFromMemberProperty(member);
                // Example: class Product with property Price gives product_price, used both as the
                // rule field and as the error entry's formField.
                string fieldName = currentClass.ToLower() + "_" + member.Name.ToLower();
                parsedContent = REQUIRED_RULE.Replace("{PROPERTY_NAME_LOWER}", fieldName);
                string rule;
                if (type == typeof (string))
                {
                    // Strings get only the non-whitespace check: {REGEXP_RULE} becomes empty and
                    // no error entry is added.
                    rule = "";
                }
                else
                {
                    rule = REGEXP_RULE.Replace("{PROPERTY_NAME_LOWER}", fieldName);
                    // Example: prependStateNumber 3 and errorIdCount 7 give 3 followed by 007,
                    // that is 3007; a counter of 1000 or more is not padded further.
                    string errorId = prependStateNumber + errorIdCount.ToString().PadLeft(3, '0');
                    string errorMessage = "";
                    rule = rule.Replace("{ERROR_ID}", errorId);
                    if (type == typeof (int) || type == typeof (long))
                    {
                        rule = rule.Replace("{REGEXP}", @"\d+");
                        errorMessage = ERROR_INT_MESSAGE.Replace("{FIELD_NAME}", member.Name);
                    }
                    else if (type == typeof (DateTime))
                    {
                        rule = rule.Replace("{REGEXP}", @"(\d+)/(\d+)/(\d+)");
                        errorMessage = ERROR_DATE_MESSAGE.Replace("{FIELD_NAME}", member.Name);
                    }
                    else if (type == typeof (double) || type == typeof (float))
                    {
                        rule = rule.Replace("{REGEXP}", @"\d*[0-9](|.\d*[0-9]|,\d*[0-9])?");
                        errorMessage = ERROR_FLOAT_MESSAGE.Replace("{FIELD_NAME}", member.Name);
                    }
                    else
                    {
                        // Types other than string, int, long, DateTime, double and float produce
                        // no rule.
                        isOkay = false;
                    }
                    if (!string.IsNullOrEmpty(errorMessage))
                        errorDictionaryFile += ERROR_DEFINITION.Replace("{MESSAGE}", errorMessage).Replace("{ERROR_ID}", errorId).Replace("{FIELD_NAME}", fieldName) + Environment.NewLine;
                }

                if (isOkay)
                {
                    // Only kept rules advance the counter, strings included; for class Product
                    // with Name (string) then Age (int) in that member order under state 3, Name
                    // takes 3000 without an entry and Age gets 3001.
                    parsedContent = parsedContent.Replace("{REGEXP_RULE}", rule);
                    errorIdCount++;
                }
                else
                    parsedContent = "";
            }

            return parsedContent;
        }
    }
}
