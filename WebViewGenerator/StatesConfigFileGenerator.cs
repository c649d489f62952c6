/*
 * Writes one graphml state file per selected class from a single template, filling {CLASS_NAME}
 * and a {PREPEND_STATE} number that starts at prependStateNumberStart and rises by one for each
 * class.
 */
namespace WebViewGenerator
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Core;


    public class StatesConfigFileGenerator
    {
        private const string DIRECTORY = "GeneratedFiles/Web/States/";


        public StatesConfigFileGenerator()
        {}


        public StatesConfigFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames, int prependStateNumberStart)
        {
            TextReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/TemplateFiles/StatesGraph.graphml");
            string content = file.ReadToEnd();
            TextWriter writer;
            // A local copy, so the parameter keeps the starting value.
            int prependStateNumber = prependStateNumberStart;
            string parsedContent;
            Type type;
            string className;
            foreach (string selectedClassName in selectedClassNames)
            {
                parsedContent = content;
                type = Assembly.GetType(selectedClassName);
                className = type.Name;
                parsedContent = parsedContent.Replace("{CLASS_NAME}", className);

                parsedContent = parsedContent.Replace("{PREPEND_STATE}", prependStateNumber.ToString());
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY);
                // Example: start 4 with Product then Order gives Admin.Product.4000.graphml with
                // {PREPEND_STATE} 4, then Admin.Order.5000.graphml with 5; the 000 is literal
                // text.
                writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + "Admin." + className + "." + prependStateNumber + "000.graphml");
                writer.Write(parsedContent);
                writer.Flush();
                writer.Close();
                // Advanced after writing, so numbers follow the enumeration order of the names,
                // and reordering the input renumbers the files.
                prependStateNumber++;
            }
        }
    }
}
