/*
 * Runs each DAO-layer generator over the sample model and reads back what it wrote under
 * GeneratedFiles. Customer has an int Id and Order a Guid Id, so checking both classes shows that
 * the id type is taken from each class and not fixed. The namespaces expected follow Utilities:
 * Shop.Model gives Shop.Model.Dao, and Shop.Model.Dao.Support for the filter extensions.
 */
using DaoGenerator;
using Xunit;

namespace Tests
{
	public class DaoTests
	{
		private static readonly string[] CLASSES = { "Shop.Model.Customer", "Shop.Model.Order" };

		[Fact]
		public void DaoInterfaceNamesItsClassAndIdType()
		{
			new DaoInterfaceFileGenerator(Sample.Assembly).Execute(CLASSES);

			string dao = Sample.Read("Model/Dao/ICustomerDao.cs");
			Assert.Contains("namespace Shop.Model.Dao", dao);
			Assert.Contains("public interface ICustomerDao", dao);
			// The interface spells the id type with the C# keyword int, while the NHibernate DAO
			// test expects Int32 for the same property.
			Assert.Contains("Customer Get(int id);", dao);
			Assert.Contains("void Save(Customer customer);", dao);
			Assert.Contains("Order Get(Guid id);", Sample.Read("Model/Dao/IOrderDao.cs"));
		}

		[Fact]
		public void FilterHoldsIdsOfTheIdType()
		{
			new FilterFileGenerator(Sample.Assembly).Execute(CLASSES);

			string filter = Sample.Read("Model/Dao/CustomerFilter.cs");
			Assert.Contains("namespace Shop.Model.Dao", filter);
			Assert.Contains("public class CustomerFilter", filter);
			Assert.Contains("public int[] Ids", filter);
			Assert.Contains("public Guid[] Ids", Sample.Read("Model/Dao/OrderFilter.cs"));
		}

		[Fact]
		public void FilterFillGathersAMethodPerClass()
		{
			new FilterFillFileGenerator(Sample.Assembly).Execute(CLASSES);

			// One file holds a Fill extension for every class passed in, so both classes are
			// checked in the same text.
			string extensions = Sample.Read("Model/Dao/Support/FilterExtensions.cs");
			Assert.Contains("namespace Shop.Model.Dao.Support", extensions);
			// Shop.Support.Request is the root namespace Shop, which is Shop.Model less its last
			// segment, plus .Support.Request.
			Assert.Contains("using Shop.Support.Request;", extensions);
			Assert.Contains("public static CustomerFilter Fill(this CustomerFilter filter, MvcRequest request)", extensions);
			Assert.Contains("ToIntArray()", extensions);
			Assert.Contains("public static OrderFilter Fill(this OrderFilter filter, MvcRequest request)", extensions);
			Assert.Contains("ToGuidArray()", extensions);
		}
	}
}
