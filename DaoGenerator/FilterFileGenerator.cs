using System;
using System.IO;
using System.Reflection;

namespace DaoGenerator
{
	/// <summary>
	/// FilterFileGenerator is used to create a FilterFile for a Dao class
	/// </summary>
	public class FilterFileGenerator
	{
		//The directory where the filter files will be output
		private const string DAO_DIRECTORY = @"GeneratedFiles/Model/Dao/";

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public FilterFileGenerator()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="assembly">The assembly from which we can Reflect</param>
		public FilterFileGenerator(Assembly assembly)
		{
			// Execute resolves every class name through this assembly, so it must be set before
			// Execute runs.
			Assembly = assembly;
		}
		#endregion //Constructors

		#region Properties
		/// <summary>
		/// Gets or sets the assembly for this FilterFileGenerator
		/// </summary>
		public Assembly Assembly { get; set; }
		#endregion //Properties

		/// <summary>
		/// Executes this FilterFileGenerator generating the given list of Filter files
		/// </summary>
		/// <param name="selectedClassNames">The list of Dao names that are selected to have a Filter generated</param>
		public void Execute(System.Collections.Generic.IEnumerable<string> selectedClassNames)
		{
			//Get the Template
			TextReader tr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"/TemplateFiles/FilterFile.template");

			//Read all the text from the template file
			string fileContent = tr.ReadToEnd();

			//For each of the selected Dao's that we are supposed to generate the Filter object for....
			foreach (string className in selectedClassNames)
			{
				//Get a fresh copy of the file for this class
				string tempFileContent = fileContent;

				//Get the type from the controller assembly
				System.Type classType = Assembly.GetType(className);

				//Get the name of the controller, and the name of the namespace
				string daoClassName = classType.Name;
				// The Name read above throws if Assembly has no type of that name, so each
				// selected name must be a full type name in Assembly.
				string nameSpace = Core.Utilities.GetFilterNameSpace(classType.Namespace);
				// The class must have a member named Id. Indexing the empty result of GetMember
				// throws otherwise.
				string idType;

				//Get the Id property
				MemberInfo idProperty = classType.GetMember("Id")[0];

				//Get the type of the Id
				idType = Core.Utilities.GetRealTypeFromMemberProperty(idProperty).Name;

				//Replace everything we need to replace in the file
				tempFileContent = tempFileContent.Replace(@"{CLASS_NAME}", daoClassName);
				// The braces keep the tokens distinct, so the replacement order does not matter
				// here.
				tempFileContent = tempFileContent.Replace(@"{NAMESPACE}", nameSpace);
				tempFileContent = tempFileContent.Replace(@"{ID_TYPE}", Core.Utilities.GetCommonNameForType(idType));

				//Create the directory
				Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DAO_DIRECTORY);

				// For class "Order" the file is GeneratedFiles/Model/Dao/OrderFilter.cs. It sits
				// beside the DAO interfaces, and any existing file is overwritten.
				TextWriter twriter = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + DAO_DIRECTORY + daoClassName + "Filter.cs");

				//Now write the file
				twriter.Write(tempFileContent);

				//And flush and close the file
				twriter.Flush();
				twriter.Close();
			}
		}
	}
}
