/*
 * Creates one DAO source file per selected class by filling the
 * TemplateFiles/NHibernateDaoFile.template text with the class name, its lowercase form, a
 * namespace from Core.Utilities.GetDaoNameSpace and the type of its Id member. Each result is
 * written to GeneratedFiles/Model/Dao as Nh{ClassName}Dao.cs. The template is read once and then
 * copied for each class. The Assembly property must be set first, and every selected class needs a
 * member named Id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace NHibernateGenerator
{
    public class NHibernateDaoFileGenerator
    {
        public NHibernateDaoFileGenerator()
        {
        }

        public NHibernateDaoFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }

        private const string NHIBERNATE_DAO_DIRECTORY = @"GeneratedFiles/Model/Dao/";

        public Assembly Assembly { get; set; }

        public void Execute(IEnumerable<string> selectedClassNames)
        {
            // The template is read once before the loop; each class works on its own copy of the
            // string, so replacements never leak from one class into the next.
            var sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"/TemplateFiles/NHibernateDaoFile.template");
            string template = sr.ReadToEnd();

            foreach (string selectedClassName in selectedClassNames)
            {
                string fileContents = template;
                var currentClassType = Assembly.GetType(selectedClassName);
                string className = currentClassType.Name;
                string nameSpace = Core.Utilities.GetDaoNameSpace(currentClassType.Namespace);

                // get id member type
                MemberInfo idMemberInfo = currentClassType.GetMember("Id")[0];
                // GetMember above throws IndexOutOfRangeException if the class has no member named
                // Id. Only the simple Name of the resolved type is used, so an Int64 id puts
                // "Int64" into {ID_TYPE}.
                string idType = Core.Utilities.GetRealTypeFromMemberProperty(idMemberInfo).Name;

                // {SEARCH_NAME} takes the lowercased class name, e.g. Customer gives "customer".
                fileContents = fileContents.Replace("{SEARCH_NAME}", className.ToLower());
                fileContents = fileContents.Replace("{CLASS_NAME}", className);
                fileContents = fileContents.Replace("{NAMESPACE}", nameSpace);
                fileContents = fileContents.Replace("{ID_TYPE}", idType);

                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + NHIBERNATE_DAO_DIRECTORY);
                // For class Customer the output is GeneratedFiles/Model/Dao/NhCustomerDao.cs, and
                // an existing file is overwritten.
                var sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + @"GeneratedFiles/Model/Dao/Nh" + className + @"Dao.cs");
                sw.Write(fileContents); sw.Flush(); sw.Close();
            }
        }
    }
}
