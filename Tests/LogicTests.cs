/*
 * Runs the logic-action generators for Customer and checks the action classes they write under
 * Logic. ReadAction does the checks shared by every action (the usings, the namespace and the
 * IAction declaration), and each test then checks what its own action does with the request, the
 * filter, the DAO or the error constants. Each test runs a single generator, so the references
 * between actions, such as the CUSTOMER key of GetCustomerAction, are only checked as text. The
 * error dictionary test alone passes a number, which shows up in the file name.
 */
using LogicGenerator;
using WebViewGenerator;
using Xunit;

namespace Tests
{
	public class LogicTests
	{
		private static readonly string[] CLASSES = { "Shop.Model.Customer" };

		/// <summary>
		/// Reads an action written for Customer and checks what every action takes from the class
		/// </summary>
		private static string ReadAction(string fileName)
		{
			// The five usings and the namespace all come from Shop.Model: the model, its Dao and
			// Dao.Support namespaces, and the root namespace Shop with .Support, .Support.Request
			// and .Logic added.
			string action = Sample.Read("Logic/" + fileName);
			Assert.Contains("using Shop.Model;", action);
			Assert.Contains("using Shop.Model.Dao;", action);
			Assert.Contains("using Shop.Model.Dao.Support;", action);
			Assert.Contains("using Shop.Support;", action);
			Assert.Contains("using Shop.Support.Request;", action);
			Assert.Contains("namespace Shop.Logic", action);
			// The class name is the file name less .cs, so GetCustomerAction.cs must declare
			// public class GetCustomerAction : IAction.
			Assert.Contains("public class " + fileName.Replace(".cs", "") + " : IAction", action);
			return action;
		}

		[Fact]
		public void GetActionPutsWhatTheDaoFoundIntoTheRequest()
		{
			new GetActionFileGenerator(Sample.Assembly).Execute(CLASSES);

			string action = ReadAction("GetCustomerAction.cs");
			// The request key is the class name in lower case; the other actions refer to this
			// constant rather than to the string.
			Assert.Contains("public const string CUSTOMER = \"customer\";", action);
			Assert.Contains("new CustomerFilter().Fill(request)", action);
			Assert.Contains("DaoFactory.GetDao<ICustomerDao>().Get(filter)", action);
		}

		[Fact]
		public void CreateActionPutsANewOneIntoTheRequest()
		{
			new CreateFromRequestFileGenerator(Sample.Assembly).Execute(CLASSES);

			string action = ReadAction("CreateCustomerFromRequestAction.cs");
			// The create action stores under the same key that the populate action reads the
			// customer back from.
			Assert.Contains("request.Items[GetCustomerAction.CUSTOMER] = customer;", action);
		}

		[Fact]
		public void PopulateActionReadsTheFieldsThatTheEditPagePosts()
		{
			new PopulateFromRequestFileGenerator(Sample.Assembly).Execute(CLASSES);

			string action = ReadAction("PopulateCustomerFromRequestAction.cs");
			Assert.Contains("Customer customer = (Customer)request.Items[GetCustomerAction.CUSTOMER];", action);
			// Form fields are named as the class in lower case, an underscore and the property
			// name in lower case, such as customer_age, the same names that the validator configs
			// use.
			Assert.Contains("request[\"customer_\" + property.Name.ToLower()]", action);
		}

		[Fact]
		public void SaveActionSavesThroughTheDao()
		{
			new SaveActionFileGenerator(Sample.Assembly).Execute(CLASSES);

			string action = ReadAction("SaveCustomerAction.cs");
			Assert.Contains("DaoFactory.GetDao<ICustomerDao>().Save(customer);", action);
			Assert.Contains("ErrorDictionary.CUSTOMER_NOT_SAVED", action);
		}

		[Fact]
		public void DeleteActionDeletesThroughTheDao()
		{
			new DeleteActionFileGenerator(Sample.Assembly).Execute(CLASSES);

			string action = ReadAction("DeleteCustomerAction.cs");
			Assert.Contains("DaoFactory.GetDao<ICustomerDao>().Delete(customer);", action);
			Assert.Contains("ErrorDictionary.CUSTOMER_NOT_DELETED", action);
		}

		[Fact]
		public void ErrorDictionaryHoldsAPartPerClass()
		{
			// The number 12 is passed with the classes; it ends up in the file name
			// ErrorDictionary.12.cs.
			new ErrorDictionaryFileGenerator(Sample.Assembly).Execute(new[] { "Shop.Model.Customer", "Shop.Model.Order" }, 12);

			string dictionary = Sample.Read("Logic/ErrorDictionary.12.cs");
			Assert.Contains("public const string CUSTOMER_NOT_SAVED = \"The customer could not be saved.\";", dictionary);
			Assert.Contains("public const string ORDER_NOT_DELETED = \"The order could not be deleted.\";", dictionary);
			// Splitting on the declaration gives one more piece than there are declarations, so
			// two classes must give two partial class parts in the one file.
			Assert.Equal(2, dictionary.Split("public static partial class ErrorDictionary").Length - 1);
		}
	}
}
