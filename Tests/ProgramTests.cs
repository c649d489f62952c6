using System;
using Core;
using Xunit;

namespace Tests
{
	public class ProgramTests
	{
		[Fact]
		public void MainWithTooFewArgumentsReturnsOne()
		{
			Assert.Equal(1, Generator.Program.Main(new[] { Sample.Assembly.Location, "12" }));
		}

		[Fact]
		public void UtilitiesBranchesThatNoJobReaches()
		{
			Assert.Equal("Shop.Logic", Utilities.GetLogicNameSpace("Shop"));
			Assert.Equal("Shop.Support.Request", Utilities.GetSupportRequestNameSpace("Shop"));
			Assert.True(Utilities.IsPrimitive(typeof(DayOfWeek)));
		}
	}
}
