/*
 * Drives Generator.Program.Main from end to end and checks one file from each generator group for
 * both classes, then covers Utilities branches that the sample classes do not reach.
 */
using System;
using System.IO;
using Core;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		[Fact]
		public void MainWithTooFewArgumentsReturnsOne()
		{
			// The assembly path and a number alone are too few arguments, so Main returns 1.
			Assert.Equal(1, Generator.Program.Main(new[] { Sample.Assembly.Location, "12" }));
		}

		[Fact]
		public void MainWritesEveryPartForEachClass()
		{
			string generatedFiles = Sample.GeneratedPath("");
			// The folder is deleted first so that the reads below can only find files written by
			// this run.
			if (Directory.Exists(generatedFiles))
			{
				Directory.Delete(generatedFiles, true);
			}
			Assert.Equal(0, Generator.Program.Main(new[] { Sample.Assembly.Location, "30", "Shop.Model.Customer", "Shop.Model.Order" }));

			foreach (string className in new[] { "Customer", "Order" })
			{
				Assert.Contains("interface I" + className + "Dao", Sample.Read("Model/Dao/I" + className + "Dao.cs"));
				Assert.Contains("class Save" + className + "Action", Sample.Read("Logic/Save" + className + "Action.cs"));
				Assert.Contains("class Nh" + className + "Dao", Sample.Read("Model/Dao/Nh" + className + "Dao.cs"));
				Assert.Contains("Admin_" + className + "_Edit", Sample.Read("Web/Pages/v1/default/Admin/" + className + "/Edit.aspx"));
			}
			// With 30, Order, the second class, gets the graph numbered 31000, just as 12 gives
			// 13000 in WebViewTests.
			Assert.Contains("31011", Sample.Read("Web/States/Admin.Order.31000.graphml"));
		}

		[Fact]
		public void UtilitiesBranchesThatNoJobReaches()
		{
			// Shop has no dot, so GetRootNameSpace keeps it whole and the results are Shop.Logic
			// and Shop.Support.Request.
			Assert.Equal("Shop.Logic", Utilities.GetLogicNameSpace("Shop"));
			Assert.Equal("Shop.Support.Request", Utilities.GetSupportRequestNameSpace("Shop"));
			// DayOfWeek is an enum, so IsPrimitive returns true through its IsEnum test.
			Assert.True(Utilities.IsPrimitive(typeof(DayOfWeek)));
		}
	}
}
