/*
 * Produces one C# source file per selected type by filling a template with the type's name and
 * with namespaces derived from the type's namespace. Execute reads the template a single time and
 * reuses it for every class. For each class it resolves the type via Assembly and applies the
 * placeholder replacements in sequence. It then writes Populate{name}FromRequestAction.cs into
 * GeneratedFiles/Logic below the application base directory. Assembly must be non-null when
 * Execute is called.
 */
using System;
using Core;

namespace LogicGenerator
{
    public class PopulateFromRequestFileGenerator
    {
        #region Fields

        /// <summary>
        /// Used only to make sure the output folder exists; the writer builds its path from the
        /// same text written out again.
        /// </summary>
        private const string DIRECTORY = @"GeneratedFiles/Logic/";

        #endregion Fields

        #region Constructors

        public PopulateFromRequestFileGenerator()
        {
        }

        public PopulateFromRequestFileGenerator(System.Reflection.Assembly assembly)
        {
            Assembly = assembly;
        }

        #endregion Constructors

        #region Properties

        public System.Reflection.Assembly Assembly
        {
            set;
            get;
        }

        #endregion Properties

        #region Method Definitions

        public void Execute(System.Collections.Generic.IEnumerable<String> selectedClassNames)
        {
            var reader = new System.IO.StreamReader(AppDomain.CurrentDomain.BaseDirectory+@"/TemplateFiles/PopulateFromRequestActionFile.template");
            var template = reader.ReadToEnd();

            System.IO.TextWriter writer;

            foreach (var className in selectedClassNames)
            {
                // Strings are immutable, so each pass starts from the untouched template rather
                // than the previous class's output.
                var s = template;
                var type = Assembly.GetType(className);
                var name = type.Name;
                // Each Replace works on the result of the one before, so text inserted by an
                // earlier step is also searched by the later ones.
                s = s.Replace("{CLASS_NAME}", name);
                s = s.Replace("{CLASS_NAME_UPPER}", name.ToUpper());
                s = s.Replace("{CLASS_NAME_LOWER}", name.ToLower());
                s = s.Replace("{MODEL_NAMESPACE}", Utilities.GetModelNameSpace(type.Namespace));
                s = s.Replace("{DAO_NAMESPACE}", Utilities.GetDaoNameSpace(type.Namespace));
                s = s.Replace("{DAO_SUPPORT_NAMESPACE}", Utilities.GetDaoSupportNameSpace(type.Namespace));
                s = s.Replace("{SUPPORT_NAMESPACE}", Utilities.GetSupportNameSpace(type.Namespace));
                s = s.Replace("{SUPPORT_REQUEST_NAMESPACE}", Utilities.GetSupportRequestNameSpace(type.Namespace));
                s = s.Replace("{NAMESPACE}", Utilities.GetLogicNameSpace(type.Namespace));

               System.IO.Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory+DIRECTORY);

                writer = new System.IO.StreamWriter(AppDomain.CurrentDomain.BaseDirectory+@"GeneratedFiles/Logic/Populate" + name + "FromRequestAction.cs");
                writer.Write(s);
                writer.Flush();
                writer.Close();
            }
        }

        #endregion Method Definitions
    }
}
