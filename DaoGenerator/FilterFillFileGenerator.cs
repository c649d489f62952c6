using System;
using System.IO;
using System.Reflection;

namespace DaoGenerator
{
	/// <summary>
	/// Gathers one filled template per selected class into a single static FilterExtensions class,
	/// written as one file.
	/// </summary>
	public class FilterFillFileGenerator
	{
		//The directory where the filter fill will be output
		private const string DAO_SUPPORT_DIRECTORY = @"GeneratedFiles/Model/Dao/Support/";

		//Define the standard FilterExtensions class wrapper
		private const string FILTER_EXTENSIONS_CLASS_WRAPPER = 
@"using Triton.Controller.Request;
using {SUPPORT_NAMESPACE};
using Triton.Model.Dao;
using Triton.Model.Dao.Support;
using Triton.Utilities;

namespace {NAMESPACE}
{
	public static class FilterExtensions
	{
{METHODS}
	}
}";

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public FilterFillFileGenerator()
		{
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="assembly">The assembly from which we can Reflect</param>
		public FilterFillFileGenerator(Assembly assembly)
		{
			// Execute resolves every class name through this assembly, so it must be set before
			// Execute runs.
			Assembly = assembly;
		}
		#endregion //Constructors

		#region Properties
		/// <summary>
		/// Gets or sets the assembly for this FilterFillFileGenerator
		/// </summary>
		public Assembly Assembly { get; set; }
		#endregion //Properties

		/// <summary>
		/// Executes this FilterFillFileGenerator generating the given list of Filter Fill method files
		/// </summary>
		/// <param name="selectedClassNames">The list of Dao names that are selected to have a FilterFill generated</param>
		public void Execute(System.Collections.Generic.IEnumerable<string> selectedClassNames)
		{
			//Get the Template
			TextReader tr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"/TemplateFiles/FilterFillFile.template");

			//Read all the text from the template file
			string fileContent = tr.ReadToEnd();			

			//The string we will output as the method file
			string outputContent = "";
			// These are overwritten on every pass, so the wrapper gets the namespaces of the last
			// class only. All selected classes are expected to share one namespace. With no
			// classes both stay empty, and so does {NAMESPACE}.
			string daoSupportNamespace = "";
			string supportRequestNamespace = "";


			//For each of the Dao's that we are supposed to generate the FilterFill method for....
			foreach (string className in selectedClassNames)
			{
				//Get a fresh copy of the file for this class
				string tempFileContent = fileContent;

				//Get the type from the controller assembly
				System.Type classType = Assembly.GetType(className);

				//Get the name of the controller, and the name of the namespace
				string daoClassName = classType.Name;
				// The Name read above throws if Assembly has no type of that name.
				daoSupportNamespace = Core.Utilities.GetDaoSupportNameSpace(classType.Namespace);
				supportRequestNamespace = Core.Utilities.GetSupportRequestNameSpace(classType.Namespace);
				string idType;

				//Get the Id property
				MemberInfo idProperty = classType.GetMember("Id")[0];

				//Get the type of the Id
				idType = Core.Utilities.GetRealTypeFromMemberProperty(idProperty).Name;
				// The Id type passes through GetCommonNameForType first, and Capitalize is then
				// applied to that result.
				idType = Core.Utilities.GetCommonNameForType(idType);

				//Replace everything we need to replace in the file
				tempFileContent = tempFileContent.Replace(@"{ID_TYPE}", Core.Utilities.Capitalize(idType));
				// Each class adds its filled template plus two newlines, so the methods are
				// separated by a blank line.
				tempFileContent = tempFileContent.Replace(@"{CLASS_NAME}", daoClassName);

				//Now add the result to the outputContent
				outputContent = outputContent + tempFileContent + Environment.NewLine + Environment.NewLine;
			}

			//Apply the FilterExtensions wrapper
			string tempOutputContent = FILTER_EXTENSIONS_CLASS_WRAPPER.Replace(@"{METHODS}", outputContent);
			// {METHODS} was filled first, so any {NAMESPACE} or {SUPPORT_NAMESPACE} still in the
			// per-class text is replaced here as well.
			tempOutputContent = tempOutputContent.Replace(@"{NAMESPACE}", daoSupportNamespace);
			tempOutputContent = tempOutputContent.Replace(@"{SUPPORT_NAMESPACE}", supportRequestNamespace);

			//Create the directory
			Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + DAO_SUPPORT_DIRECTORY);

			//Create the method file
			TextWriter twriter = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"GeneratedFiles/Model/Dao/Support/FilterExtensions.cs");

			//Now write the file
			twriter.Write(tempOutputContent);

			//And flush and close the file
			twriter.Flush();
			// The output file is written even when no class was selected; it then holds the
			// wrapper with no methods.
			twriter.Close();
		}
	}
}
