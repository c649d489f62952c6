/*
 * Builds one NHibernate configuration `<mapping>` element for each selected class and writes them
 * all to GeneratedFiles/hibernate.addition.cfg.xml under the application base directory. Each
 * class name is looked up in the Assembly property, so that property must be set before Execute is
 * called. The Core.Utilities.GetDaoNameSpace result for the class's namespace is used as the
 * resource prefix.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System;

namespace NHibernateGenerator {
	public class NHibernateConfigInsertGenerator
	{
		public NHibernateConfigInsertGenerator() {
		}

		public NHibernateConfigInsertGenerator(Assembly assembly)
		{
			Assembly = assembly;
		}

		private const string DIRECTORY = @"GeneratedFiles/";

		public Assembly Assembly { get; set; }

		public void Execute(IEnumerable<string> selectedClassNames)
		{
			// The brace tokens are literal text swapped in by Replace for each class, not
			// string.Format slots, so the quotes and braces stay as written.
			string hbmElement = "<mapping resource=\"{DAO_NAMESPACE}.NHibernate.{CLASS_NAME}.hbm.xml\" assembly=\"{ASSEMBLY}\" />";

			string fileContents = "";

			#region Add all the entities

			foreach (string selectedClassName in selectedClassNames)
			{
				string hbmLine = hbmElement;
				// A name not found in the assembly makes GetType return null, and the next line
				// then throws NullReferenceException.
				Type currentClassType = Assembly.GetType(selectedClassName);
				string className = currentClassType.Name;
				hbmLine = hbmLine.Replace("{CLASS_NAME}", className);
				hbmLine = hbmLine.Replace("{ASSEMBLY}", Assembly.GetName().Name);
				hbmLine = hbmLine.Replace("{DAO_NAMESPACE}", Core.Utilities.GetDaoNameSpace(currentClassType.Namespace));
				// Every element is preceded by a newline, so the file starts with an empty line,
				// and an empty selection writes an empty file.
				fileContents += Environment.NewLine + hbmLine;
			}

			#endregion

			// The directory must exist before the StreamWriter opens the file; CreateDirectory
			// does nothing when it is already there.
			Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DIRECTORY);
			// This constructor overwrites any earlier hibernate.addition.cfg.xml instead of
			// appending to it.
			var sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"GeneratedFiles/hibernate.addition.cfg.xml");
			sw.Write(fileContents);
			sw.Flush();
			sw.Close();
		}
	}
}
