using NHibernateGenerator;
using Xunit;

namespace Tests
{
	public class NHibernateTests
	{
		[Fact]
		public void ConfigInsertHasAMappingLinePerClass()
		{
			new NHibernateConfigInsertGenerator(Sample.Assembly).Execute(new[] { "Shop.Model.Customer", "Shop.Model.Order" });

			string config = Sample.Read("hibernate.addition.cfg.xml");
			Assert.Contains("<mapping resource=\"Shop.Model.Dao.NHibernate.Customer.hbm.xml\" assembly=\"Tests\" />", config);
			Assert.Contains("<mapping resource=\"Shop.Model.Dao.NHibernate.Order.hbm.xml\" assembly=\"Tests\" />", config);
		}
	}
}
