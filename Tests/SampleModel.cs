using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

//Every generator writes into the one GeneratedFiles folder, so the tests take their turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Shop.Model
{
	/// <summary>
	/// Customer carries one property of each kind the generators handle: id, version, string,
	/// numbers, date, nullable, reference, list and dictionary.
	/// </summary>
	public class Customer
	{
		public int Id { get; set; }
		public int Version { get; set; }
		public string Name { get; set; }
		public int Age { get; set; }
		public DateTime Born { get; set; }
		public double Credit { get; set; }
		public int? Rank { get; set; }
		public Order LastOrder { get; set; }
		public IList<Order> Orders { get; set; }
		public IDictionary<string, string> Notes { get; set; }
	}

	public class Order
	{
		public Guid Id { get; set; }
		public int Version { get; set; }
		public string Number { get; set; }
		public Customer Customer { get; set; }
	}

	//A class with no plain property
	public class Tag
	{
		/// <summary>
		/// Tag has nothing but id, version and a reference, so no validator file is written for it.
		/// </summary>
		public long Id { get; set; }
		public int Version { get; set; }
		public Customer Owner { get; set; }
	}
}

namespace Tests
{
	public static class Sample
	{
		public static readonly System.Reflection.Assembly Assembly = typeof(Shop.Model.Customer).Assembly;

		/// <summary>
		/// Gets the full path of a file or folder under GeneratedFiles
		/// </summary>
		public static string GeneratedPath(string path)
		{
			// The generators build their output paths from the same base directory, so this must
			// stay in step with them.
			return AppDomain.CurrentDomain.BaseDirectory + "GeneratedFiles/" + path;
		}

		/// <summary>
		/// Reads a file that a generator wrote under GeneratedFiles
		/// </summary>
		public static string Read(string path)
		{
			return File.ReadAllText(GeneratedPath(path));
		}
	}
}
