/*
 * Runs the NHibernate generators over Customer and Order and checks the configuration insert, the
 * DAO classes and the hbm.xml mappings. The mapping test covers each kind of Customer property:
 * the id, the version, plain and nullable values, a reference, a list and a dictionary. Loading
 * the text with XmlDocument throws on malformed XML, so it also shows that the mapping is well
 * formed.
 */
using System.Xml;
using NHibernateGenerator;
using Xunit;

namespace Tests
{
	public class NHibernateTests
	{
		private static readonly string[] CLASSES = { "Shop.Model.Customer", "Shop.Model.Order" };

		[Fact]
		public void ConfigInsertHasAMappingLinePerClass()
		{
			new NHibernateConfigInsertGenerator(Sample.Assembly).Execute(CLASSES);

			string config = Sample.Read("hibernate.addition.cfg.xml");
			// Tests is the name of this test assembly, which holds the sample model; the resource
			// is the Dao namespace, then NHibernate, then the class name.
			Assert.Contains("<mapping resource=\"Shop.Model.Dao.NHibernate.Customer.hbm.xml\" assembly=\"Tests\" />", config);
			Assert.Contains("<mapping resource=\"Shop.Model.Dao.NHibernate.Order.hbm.xml\" assembly=\"Tests\" />", config);
		}

		[Fact]
		public void DaoImplementsTheInterfaceWithTheClrIdType()
		{
			new NHibernateDaoFileGenerator(Sample.Assembly).Execute(CLASSES);

			string dao = Sample.Read("Model/Dao/NhCustomerDao.cs");
			Assert.Contains("namespace Shop.Model.Dao", dao);
			Assert.Contains("public class NhCustomerDao : ICustomerDao", dao);
			// Int32 here and int in the interface are the same type, so the method still
			// implements ICustomerDao.
			Assert.Contains("public Customer Get(Int32 id)", dao);
			Assert.Contains("CreateCriteria(typeof(Customer), \"customer\")", dao);
			Assert.Contains("public Order Get(Guid id)", Sample.Read("Model/Dao/NhOrderDao.cs"));
		}

		[Fact]
		public void MappingMapsEachKindOfProperty()
		{
			new NHibernateMappingFileGenerator(Sample.Assembly).Execute(CLASSES);

			string customer = Sample.Read("Model/Dao/NHibernate/Customer.hbm.xml");
			Assert.Contains("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" assembly=\"Tests\" namespace=\"Shop.Model\">", customer);
			Assert.Contains("<class name=\"Customer\" table=\"`customer`\">", customer);
			// Customer has an int Id and gets the native generator, while Order has a Guid Id and
			// gets the guid generator checked below.
			Assert.Contains("<id name=\"Id\" column=\"`id`\" type=\"Int32\">", customer);
			Assert.Contains("<generator class=\"native\" />", customer);
			Assert.Contains("<version name=\"Version\" column=\"`version`\" type=\"Int32\" />", customer);
			Assert.Contains("<property name=\"Born\" column=\"`born`\" type=\"System.DateTime\"/>", customer);
			// Rank is int? yet is mapped as System.Int32, the type with its Nullable wrapper
			// removed.
			Assert.Contains("<property name=\"Rank\" column=\"`rank`\" type=\"System.Int32\"/>", customer);
			// The column is the property name in lower case plus _id, and the foreign key is the
			// property and class names in upper case.
			Assert.Contains("<many-to-one name=\"LastOrder\" column=\"`lastorder_id`\" class=\"Shop.Model.Order, Tests\" foreign-key=\"FK_LASTORDER_CUSTOMER\"/>", customer);
			// The IList<Order> Orders becomes an idbag whose join table is named
			// class_property_element.
			Assert.Contains("<idbag name=\"Orders\" table=\"`customer_orders_order`\" lazy=\"true\">", customer);
			Assert.Contains("<many-to-many column=\"`order_id`\" class=\"Shop.Model.Order, Tests\" foreign-key=\"FK_ORDER_CUSTOMER_ORDERS\" />", customer);
			// Notes is an IDictionary; the test only checks that a comment flags it as
			// unsupported.
			Assert.Contains("<!-- IDICTIONARY NOT CURRENTLY SUPPORTED FOR Notes", customer);
			Assert.Contains("<generator class=\"guid\" />", Sample.Read("Model/Dao/NHibernate/Order.hbm.xml"));
			new XmlDocument().LoadXml(customer);
		}
	}
}
