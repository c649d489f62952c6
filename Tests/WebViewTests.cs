/*
 * Runs the web-view generators over the sample classes and checks the roles CSV, the state graphs,
 * the validator configs with their error messages, and the ASPX pages with their code-behind.
 * Where Execute takes a number, here 12, it shows up in the output: in the names Roles12.csv and
 * ErrorDictionary.12.xml, in state graphs that start at 12000, and in validator error ids from
 * 12000 to 12009. Graphs, validators and error dictionaries are also loaded as XML to show that
 * they are well formed.
 */
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using WebViewGenerator;
using Xunit;

namespace Tests
{
	public class WebViewTests
	{
		private static readonly string[] CLASSES = { "Shop.Model.Customer", "Shop.Model.Order" };

		[Fact]
		public void RolesHaveALinePerClass()
		{
			new RolesCsvFileGenerator(Sample.Assembly).Execute(CLASSES, 12);

			string[] lines = File.ReadAllLines(Sample.GeneratedPath("Web/Utilities/Roles12.csv"));
			// There is one line per class, in the order the classes are given: the class name in
			// lower case plus _admin, then its Admin path.
			Assert.Equal(new[] { "customer_admin,Admin/Customer", "order_admin,Admin/Order" }, lines);
		}

		[Fact]
		public void StatesAreAGraphPerClassNumberedFromTheFirstStateNumber()
		{
			new StatesConfigFileGenerator(Sample.Assembly).Execute(CLASSES, 12);

			// Customer, which comes first, starts at 12000 and Order, which comes second, at
			// 13000, a block of 1000 ids per class.
			string customer = Sample.Read("Web/States/Admin.Customer.12000.graphml");
			string order = Sample.Read("Web/States/Admin.Order.13000.graphml");
			Assert.Contains("<node id=\"12000\">", customer);
			Assert.Contains("<data key=\"name\">SaveCustomerAction</data>", customer);
			// Node 13011 lies 11 past the start of Order's block.
			Assert.Contains("<node id=\"13011\">", order);
			Assert.Contains("<data key=\"name\">Admin/Order/Edit.aspx</data>", order);
			new XmlDocument().LoadXml(customer);
		}

		[Fact]
		public void ValidatorsHaveARulePerPlainPropertyAndTheirMessages()
		{
			// Tag has no plain property besides Id and Version, and the test expects no validator
			// file for it.
			new ValidatorFileGenerator(Sample.Assembly).Execute(new[] { "Shop.Model.Customer", "Shop.Model.Tag" }, 12);

			string validators = Sample.Read("Web/Validators/Customer.validators.config");
			Assert.Contains("<validator name=\"CUSTOMER\">", validators);
			// The error id must be 1200 followed by one digit, and the pattern text is escaped, so
			// the rule for Age holds \d+.
			Assert.Matches("<regex field=\"customer_age\" ErrorId=\"1200\\d\">\\s*<properties>\\s*<pattern>\\\\d\\+</pattern>", validators);
			Assert.Matches("<regex field=\"customer_born\" ErrorId=\"1200\\d\">\\s*<properties>\\s*<pattern>\\(\\\\d\\+\\)/", validators);
			Assert.Matches("<regex field=\"customer_credit\" ErrorId=\"1200\\d\">", validators);
			// The rule for Name sits inside an and element and uses the error id 100, not one from
			// the numbered range.
			Assert.Matches("<and>\\s*<regex field=\"customer_name\" ErrorId=\"100\">", validators);
			// The LastOrder reference gets no rule.
			Assert.DoesNotContain("customer_lastorder", validators);
			Assert.False(File.Exists(Sample.GeneratedPath("Web/Validators/Tag.validators.config")));

			string errors = Sample.Read("Web/Content/v1/us/ErrorDictionary.12.xml");
			// The id given to customer_age is read back from the validators, so the message check
			// does not depend on which id in 12000 to 12009 it got.
			string ageId = Regex.Match(validators, "field=\"customer_age\" ErrorId=\"(\\d+)\"").Groups[1].Value;
			Assert.Contains("<Error id=\"" + ageId + "\" type=\"validation\" formField=\"customer_age\">Age must be in a form of an integer.</Error>", errors);
			Assert.Contains("formField=\"customer_born\">Born must be in the form a date, i.e. 12/21/2009.</Error>", errors);
			Assert.Contains("formField=\"customer_credit\">Credit must be in a form of a decimal number.</Error>", errors);
			new XmlDocument().LoadXml(validators);
			new XmlDocument().LoadXml(errors);
		}

		[Fact]
		public void PagesAreWrittenForEachClass()
		{
			new PagesFileGenerator(Sample.Assembly).Execute(CLASSES);

			string folder = "Web/Pages/v1/default/Admin/Customer/";
			Assert.Contains("Inherits=\"Admin_Customer_Landing\"", Sample.Read(folder + "Landing.aspx"));
			Assert.Contains("public partial class Admin_Customer_Landing : Page", Sample.Read(folder + "Landing.aspx.cs"));
			Assert.Contains("Context.Items[Shop.Logic.GetCustomerAction.CUSTOMER_LIST]", Sample.Read(folder + "Thumbnails.aspx.cs"));
			Assert.Contains("public Customer Customer", Sample.Read(folder + "Edit.aspx.cs"));

			string edit = Sample.Read(folder + "Edit.aspx");
			Assert.Contains("<%@ Import Namespace=\"Shop.Support.Request\" %>", edit);
			// The test fixes the edit page at eight inputs and checks that Version is not among
			// them.
			Assert.Equal(8, Regex.Matches(edit, "<dd><input").Count);
			Assert.DoesNotContain("ParameterNames.Customer.Field.VERSION", edit);

			string thumbnails = Sample.Read(folder + "Thumbnails.aspx");
			// The list page has three column headers, and three of the bindings name Name, Age,
			// Born, Credit or Rank.
			Assert.Equal(3, Regex.Matches(thumbnails, "<th>\\w+</th>").Count);
			Assert.Equal(3, Regex.Matches(thumbnails, "Eval\\(\"(Name|Age|Born|Credit|Rank)\"\\)").Count);
			// Order's pages are written into a folder of their own beside Customer's.
			Assert.True(File.Exists(Sample.GeneratedPath("Web/Pages/v1/default/Admin/Order/Edit.aspx.cs")));
		}
	}
}
