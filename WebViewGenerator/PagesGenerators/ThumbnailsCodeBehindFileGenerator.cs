/*
 * Generates Thumbnails.aspx.cs for each selected class by substituting the class name in three
 * casings, plus six namespace placeholders derived through Utilities from the class's namespace,
 * into one shared template. Files land in per-class folders under the Admin pages directory, one
 * file per class, replacing any earlier output.
 */
namespace WebViewGenerator.PagesGenerators
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Core;


    public class ThumbnailsCodeBehindFileGenerator
    {
        private const string DIRECTORY = "GeneratedFiles/Web/Pages/v1/default/Admin/";

        public ThumbnailsCodeBehindFileGenerator()
        {}


        public ThumbnailsCodeBehindFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        /// <summary>
        /// Source of the types; each selected name must be a full type name in this assembly.
        /// </summary>
        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames)
        {
            // Read once outside the loop and reused as the starting text for every class.
            TextReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/TemplateFiles/Pages/ThumbnailsCodeBehindFile.template");
            string content = file.ReadToEnd();
            TextWriter writer;
            string parsedContent;
            Type type;
            string className;
            foreach (string selectedClassName in selectedClassNames)
            {
                parsedContent = content;
                // A name not found in the assembly leaves type null, and the next line then
                // throws, so the remaining classes are not processed.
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
                // {NAMESPACE} receives the logic namespace from Utilities.
                parsedContent = parsedContent.Replace("{NAMESPACE}", Utilities.GetLogicNameSpace(type.Namespace));
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + className);
                // Example: class Customer goes to Admin/Customer/Thumbnails.aspx.cs.
                writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + className + "/Thumbnails.aspx.cs");
                writer.Write(parsedContent);
                writer.Flush();
                writer.Close();
            }
        }
    }
}
