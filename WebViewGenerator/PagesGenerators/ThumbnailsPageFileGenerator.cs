/*
 * Writes Thumbnails.aspx for each selected class: besides the class and namespace placeholders,
 * {HEADER_FIELDS} and {EVAL_FIELDS} receive matching table header and data-binding cells for at
 * most MAX_FIELD_COUNT properties chosen by GetFields. The evalFields and headerFields members
 * carry those cells from GetFields to Execute and are cleared before each class.
 */
namespace WebViewGenerator.PagesGenerators
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Core;


    public class ThumbnailsPageFileGenerator
    {
        private const string DIRECTORY = "GeneratedFiles/Web/Pages/v1/default/Admin/";
        /// <summary>
        /// Formatted with the property name, e.g. Price gives &lt;td&gt;&lt;%# Eval("Price")
        /// %&gt;&lt;/td&gt;.
        /// </summary>
        private const string EVAL_FIELD = "\t\t\t\t\t<td><%# Eval(\"{0}\") %></td>";
        private const string HEADER_FIELD = "\t\t\t\t\t\t<th>{0}</th>";
        private string evalFields = "";
        private string headerFields = "";
        /// <summary>
        /// Caps the table columns; only properties that pass every filter in GetFields count toward
        /// it.
        /// </summary>
        public const int MAX_FIELD_COUNT = 3;


        public ThumbnailsPageFileGenerator()
        {}


        public ThumbnailsPageFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }


        public Assembly Assembly { get; set; }


        public void Execute(IEnumerable<string> selectedClassNames)
        {
            TextReader file = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + "/TemplateFiles/Pages/ThumbnailsPageFile.template");
            string content = file.ReadToEnd();
            TextWriter writer;
            string parsedContent;
            Type type;
            string className;
            foreach (string selectedClassName in selectedClassNames)
            {
                parsedContent = content;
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
                // Cleared so one class's columns do not accumulate into the next class's page.
                evalFields = "";
                headerFields = "";
                GetFields(type);
                parsedContent = parsedContent.Replace("{EVAL_FIELDS}", evalFields);
                // Both lists are built in the same pass, so the nth header sits above the nth data
                // cell.
                parsedContent = parsedContent.Replace("{HEADER_FIELDS}", headerFields);
                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + className);
                writer = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY + className + "/Thumbnails.aspx");
                writer.Write(parsedContent);
                writer.Flush();
                writer.Close();
            }
        }


        /// <summary>
        /// Visits public members in reflection order, skipping non-properties, Id, Version and any
        /// whose resolved type Utilities.IsPrimitive rejects, and appends a header and an Eval cell
        /// for each one kept.
        /// </summary>
        private void GetFields(Type type)
        {
            var totalCount = 0;
            foreach (MemberInfo info in type.GetMembers())
            {
                // Checked at the top, so with properties A, B, C and D qualifying, C brings the
                // count to 3 and the next iteration exits before D is added.
                if (totalCount >= MAX_FIELD_COUNT)
                    break;
                if (info.MemberType != MemberTypes.Property) continue;
                if (info.Name == "Id" || info.Name == "Version") continue;
                // Resolved through Utilities rather than read directly, and that resolved type
                // decides whether the column is kept.
                Type memberType = Utilities.GetRealTypeFromMemberProperty(info);
                if (!Utilities.IsPrimitive(memberType))
                    continue;
                headerFields += string.Format(HEADER_FIELD, info.Name) + Environment.NewLine;
                evalFields += string.Format(EVAL_FIELD, info.Name) + Environment.NewLine;
                totalCount++;
            }
        }
    }
}
