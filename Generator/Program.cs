/*
 * Loads the model assembly named by the first argument, reads the second as the first state
 * number, and passes the remaining class names to every generator in turn. Four of the generators
 * also receive that same state number. The method returns 1 after printing usage when fewer than
 * three arguments are given, and otherwise returns 0 after printing the output folder.
 */
using System;
using System.Reflection;
using DaoGenerator;
using LogicGenerator;
using NHibernateGenerator;
using WebViewGenerator;

namespace Generator
{
	/// <summary>
	/// Program starts every generator on the selected classes of a model assembly
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Runs every generator
		/// </summary>
		/// <param name="args">The model assembly's path, the first state number, then the full names of the selected classes</param>
		public static int Main(string[] args)
		{
			// Three arguments are the minimum: a path, a number and at least one class name.
			if (args.Length < 3)
			{
				Console.WriteLine("Usage: Generator <model .dll> <first state number> <Namespace.Class>...");
				return 1;
			}

			Assembly assembly = Assembly.LoadFrom(args[0]);
			// int.Parse throws on text that is not a number, ending the run before any generator
			// starts.
			int prependStateNumberStart = int.Parse(args[1]);
			// The range takes every argument from index 2 on, so five arguments select three
			// classes.
			string[] selectedClassNames = args[2..];

			new DaoInterfaceFileGenerator(assembly).Execute(selectedClassNames);
			new FilterFileGenerator(assembly).Execute(selectedClassNames);
			new FilterFillFileGenerator(assembly).Execute(selectedClassNames);

			new CreateFromRequestFileGenerator(assembly).Execute(selectedClassNames);
			new DeleteActionFileGenerator(assembly).Execute(selectedClassNames);
			new GetActionFileGenerator(assembly).Execute(selectedClassNames);
			new PopulateFromRequestFileGenerator(assembly).Execute(selectedClassNames);
			new SaveActionFileGenerator(assembly).Execute(selectedClassNames);

			new NHibernateConfigInsertGenerator(assembly).Execute(selectedClassNames);
			new NHibernateDaoFileGenerator(assembly).Execute(selectedClassNames);
			new NHibernateMappingFileGenerator(assembly).Execute(selectedClassNames);

			new ErrorDictionaryFileGenerator(assembly).Execute(selectedClassNames, prependStateNumberStart);
			new PagesFileGenerator(assembly).Execute(selectedClassNames);
			new RolesCsvFileGenerator(assembly).Execute(selectedClassNames, prependStateNumberStart);
			new StatesConfigFileGenerator(assembly).Execute(selectedClassNames, prependStateNumberStart);
			new ValidatorFileGenerator(assembly).Execute(selectedClassNames, prependStateNumberStart);

			Console.WriteLine("The files are in " + AppDomain.CurrentDomain.BaseDirectory + "GeneratedFiles");
			return 0;
		}
	}
}
