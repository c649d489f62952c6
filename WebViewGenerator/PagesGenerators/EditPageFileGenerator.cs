/*
 * Builds Edit.aspx markup for each selected class: the template's class and namespace placeholders
 * are filled as for the code-behind, and {FIELDS} receives one label and text input per public
 * property, built by ProcessFields. The fields member carries that markup from ProcessFields back
 * to Execute, so it is cleared before each class.
 */
namespace WebViewGenerator.PagesGenerators
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Core;


    public class EditPageFileGenerator
    {
        private const string DIRECTORY = "GeneratedFiles/Web/Pages/v1/default/Admin/";
        /// <summary>
        /// Placeholders here are filled per property by ProcessFields; the input id pairs the
        /// lowercased class and property names with the entity Id rendered at page time, and
        /// {JS_VALID_TEXT} lands in the class attribute after required.
        /// </summary>
        private const string SINGLE_FIELD = "\t\t\t\t<dt><label for=\"{CLASS_NAME_LOWER}-{FIELD_NAME_LOWER}-<%= this.{CLASS_NAME}.Id %>\">{FIELD_NAME}</label></dt>\r\n\t\t\t\t<dd><input id=\"{CLASS_NAME_LOWER}-{FIELD_NAME_LOWER}-<%= this.{CLASS_NAME}.Id %>\" value=\"<%= this.{CLASS_NAME}.{FIELD_NAME} %>\" class=\"required {JS_VALID_TEXT}\" name=\"<%= ParameterNames.{CLASS_NAME}.Field.{FIELD_NAME_UPPER} %>\" type=\"text\" /></dd>\r\n";
        private string fields = "";


        public EditPageFileGenerator()
        {}


        public EditPageFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames)
        {
            TextReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/TemplateFiles/Pages/EditPageFile.template");
            string content = file.ReadToEnd();
            TextWriter writer;
            string parsedContent;
            Type type;
            string className;
            foreach (string selectedClassName in selectedClassNames)
            {
                parsedContent = content;
                // Without this reset a class's form would also contain the inputs of every class
                // processed before it.
                fields = "";
                type = Assembly.GetType(selectedClassName);
                className = type.Name;
                parsedContent = parsedContent.Replace("{CLASS_NAME}", className);
                parsedContent = parsedContent.Replace("{CLASS_NAME_UPPER}", className.ToUpper());
                parsedContent = parsedContent.Replace("{CLASS_NAME_LOWER}", className.ToLower());
                parsedContent = parsedContent.Replace("{MODEL_NAMESPACE}", Utilities.GetModelNameSpace(type.Namespace));
                parsedContent = parsedContent.Replace("{DAO_NAMESPACE}", Utilities.GetDaoNameSpace(type.Namespace));
                parsedContent = parsedContent.Replace("{DAO_SUPPORT_NAMESPACE}", Utilities.GetDaoSupportNameSpace(type.Namespace));
                parsedContent = parsedContent.Replace("{SUPPORT_NAMESPACE}", Utilities.GetSupportNameSpace(type.Namespace));
                parsedContent = parsedContent.Replace("{SUPPORT_REQUEST_NAMESPACE}", Utilities.GetSupportRequestNameSpace(type.Namespace));
                parsedContent = parsedContent.Replace("{NAMESPACE}", Utilities.GetLogicNameSpace(type.Namespace));
                ProcessFields(className, type);
                // Must follow ProcessFields, which fills fields for the current type.
                parsedContent = parsedContent.Replace("{FIELDS}", fields);
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + className);
                writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + className + "/Edit.aspx");
                writer.Write(parsedContent);
                writer.Flush();
                writer.Close();
            }
        }


        /// <summary>
        /// Walks the public members returned by GetMembers, keeps only properties other than Id and
        /// Version, and appends one filled SINGLE_FIELD snippet for each in reflection order.
        /// </summary>
        private void ProcessFields(string className, Type classType)
        {
            foreach (MemberInfo info in classType.GetMembers())
            {
                // Stays empty, so the input's class attribute becomes just required followed by a
                // space.
                var validJavaScriptMapping = "";
                if (info.MemberType != MemberTypes.Property) continue;
                if (info.Name == "Id" || info.Name == "Version") continue;

                // Example: class Product with property Price gives ids product-price-<%=
                // this.Product.Id %> and input name ParameterNames.Product.Field.PRICE; the
                // snippet's own line break plus NewLine leaves a blank line between entries.
                fields += SINGLE_FIELD.Replace("{CLASS_NAME}", className).Replace(
                    "{CLASS_NAME_LOWER}", className.ToLower()).Replace("{FIELD_NAME}", info.Name).Replace(
                        "{FIELD_NAME_UPPER}", info.Name.ToUpper()).Replace("{FIELD_NAME_LOWER}", info.Name.ToLower()).Replace(
                            "{JS_VALID_TEXT}", validJavaScriptMapping) + Environment.NewLine;
            }
        }
    }
}
