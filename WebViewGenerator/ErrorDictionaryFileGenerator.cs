/*
 * Reads the error dictionary template once and writes one filled copy per selected class into a
 * single shared output file whose name carries prependStateNumberStart. Each class name is
 * resolved through Assembly, so the property must be set before Execute runs.
 */
namespace WebViewGenerator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Core;


    public class ErrorDictionaryFileGenerator
    {
        private const string DIRECTORY = "GeneratedFiles/Logic/";


        public ErrorDictionaryFileGenerator()
        {}


        public ErrorDictionaryFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames, int prependStateNumberStart)
        {
            TextReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/TemplateFiles/ErrorDictionary.template");
            string content = file.ReadToEnd();
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY);
            // Example: prependStateNumberStart 5 gives GeneratedFiles/Logic/ErrorDictionary.5.cs,
            // and the copies follow the enumeration order of the names.
            TextWriter writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + "GeneratedFiles/Logic/ErrorDictionary." + prependStateNumberStart + ".cs");
            string parsedContent;
            Type type;
            string className;

            foreach (string selectedClassName in selectedClassNames)
            {
                // Start again from the untouched template so placeholders filled for the previous
                // class do not carry over.
                parsedContent = content;
                type = Assembly.GetType(selectedClassName);
                className = type.Name;
                parsedContent = parsedContent.Replace("{CLASS_NAME}", className);
                parsedContent = parsedContent.Replace("{CLASS_NAME_UPPER}", className.ToUpper());
                parsedContent = parsedContent.Replace("{CLASS_NAME_LOWER}", className.ToLower());
                writer.Write(parsedContent);
            }

            // Closed once, after the loop; with no selected names the file is created empty.
            writer.Flush();
            writer.Close();
        }
    }
}
