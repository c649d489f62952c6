/*
 * Writes one NHibernate .hbm.xml mapping per selected class by filling a template with class-level
 * values and replacing {PROPERTIES} with generated elements. Those elements are, in order, the id,
 * the version, then one entry per public property. A property becomes a property element when
 * Utilities.IsPrimitive accepts its type, an idbag for IList<T>, an XML comment for
 * IDictionary<,>, and a many-to-one otherwise. Execute stores the class being mapped in
 * currentClassType before calling AddProperties, because ProcessIList reads that field to name
 * tables and keys. Every selected class must have members named Id and Version.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Core;

namespace NHibernateGenerator
{
    public class NHibernateMappingFileGenerator
    {
        #region Mapping Constants

        #region ID Mapping
        /// <summary>
        /// Backticks around column names make NHibernate quote the identifiers; the id column is
        /// always named `id`, and {TYPE} and {GENERATOR_TYPE} are filled by CreateIdNode.
        /// </summary>
        private const string ID_MAPPING = "\t\t<id name=\"Id\" column=\"`id`\" type=\"{TYPE}\">\r\n\t\t\t<generator class=\"{GENERATOR_TYPE}\" />\r\n\t\t</id>";
        #endregion

        #region MANY TO ONE MAPPING
        private const string MANY_TO_ONE_MAPPING = "\t\t<many-to-one name=\"{NAME}\" column=\"`{COLUMN}`\" class=\"{FULL_CLASS_NAME}\" foreign-key=\"{FOREIGN_KEY}\"/>";
        #endregion

        #region PROPERTY MAPPING
        private const string PROPERTY_MAPPING = "\t\t<property name=\"{NAME}\" column=\"`{COLUMN}`\" type=\"{TYPE}\"/>";
        #endregion

        #region VERSION MAPPING
        private const string VERSION_MAPPING = "\t\t<version name=\"Version\" column=\"`version`\" type=\"{TYPE}\" />";
        #endregion

        #region ILIST
        /// <summary>
        /// Maps a list as an idbag: a join table whose own row id comes from the hilo generator, a
        /// key column pointing back to the owner and a many-to-many column pointing to the element.
        /// </summary>
        private const string ILIST_MAPPING = "\t\t<idbag name=\"{NAME}\" table=\"`{TABLE_NAME}`\" lazy=\"true\">\r\n\t\t\t<collection-id column=\"`id`\" type=\"Int64\">\r\n\t\t\t\t<generator class=\"hilo\"/>\r\n\t\t\t</collection-id>\r\n\t\t\t<key column=\"`{KEY_COLUMN}`\" foreign-key=\"{FK_KEY_COLUMN}\"/>\r\n\t\t\t<many-to-many column=\"`{OBJECT_COLUMN}`\" class=\"{CLASS_NAME}\" foreign-key=\"{FK_OBJECT_COLUMN}\" />\r\n\t\t</idbag>";
        #endregion

        #endregion

        public NHibernateMappingFileGenerator()
        {
        }

        public NHibernateMappingFileGenerator(Assembly assembly)
        {
            Assembly = assembly;
        }

        private const string NHIBERNATE_DIRECTORY = @"GeneratedFiles/Model/Dao/NHibernate/";

        /// <summary>
        /// Set by Execute for each class and read by ProcessIList, so the property helpers are only
        /// valid during an Execute run.
        /// </summary>
        private Type currentClassType;

        public Assembly Assembly { get; set; }

        public void Execute(IEnumerable<string> selectedClassNames)
        {
            // read in the template file
            var sr = new StreamReader(AppDomain.CurrentDomain.BaseDirectory + @"/TemplateFiles/NHibernateMappingFile.template");
            string template = sr.ReadToEnd();
            // generate file for each class name
            foreach (string selectedClassName in selectedClassNames)
            {
                string fileContents = template;
                currentClassType = Assembly.GetType(selectedClassName);
                string className = currentClassType.Name;
                string assemblyName = Assembly.GetName().Name;
                string nameSpace = currentClassType.Namespace;
                // The table name is the lowercased class name, e.g. OrderLine maps to table
                // "orderline".
                string tableName = className.ToLower();

                fileContents = fileContents.Replace("{ASSEMBLY}", assemblyName);
                fileContents = fileContents.Replace("{CLASS_NAME}", className);
                fileContents = fileContents.Replace("{NAMESPACE}", nameSpace);
                fileContents = fileContents.Replace("{TABLE_NAME_FOR_CLASS}", tableName);
                // Runs after currentClassType has been assigned for this class, since the IList
                // mapping depends on it.
                fileContents = AddProperties(fileContents, currentClassType);

                Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + NHIBERNATE_DIRECTORY);
                // For class Order the output is GeneratedFiles/Model/Dao/NHibernate/Order.hbm.xml,
                // and an existing file is overwritten.
                var sw = new StreamWriter(AppDomain.CurrentDomain.BaseDirectory + NHIBERNATE_DIRECTORY + className + ".hbm.xml");
                sw.Write(fileContents); sw.Flush(); sw.Close();
            }
        }

        /// <summary>
        /// Id and Version are each looked up by name with [0], so a class missing either one throws
        /// IndexOutOfRangeException before any file is written.
        /// </summary>
        private string AddProperties(string classTemplate, Type classType)
        {
            // create the id attribute/property for the file
            string propertyString = CreateIdNode(classType.GetMember("Id")[0]) + Environment.NewLine;

            // create the version property for the file
            propertyString += CreateVersionNode(classType.GetMember("Version")[0]) + Environment.NewLine;

            // create the string of properties and many-to-one properties
            propertyString += CreateProperties(classType.GetMembers()) + Environment.NewLine;

            // Every {PROPERTIES} token in the template gets the same generated block.
            return classTemplate.Replace("{PROPERTIES}", propertyString);
        }

        #region Create Property/Collection Mappings
        /// <summary>
        ///   Creates the xml mapping for the properties 
        /// </summary>
        /// <param name = "members">the members of the class</param>
        /// <returns>all the members translated into mapping tags</returns>
        private string CreateProperties(MemberInfo[] members)
        {
            // GetMembers returns all public members, including methods and constructors;
            // GetPropertyMapping returns an empty string for anything that is not a property.
            string propertyList = "";
            foreach (MemberInfo memberInfo in members)
            {
                // don't create for the Id or Version, because these are
                // created differently
                if (memberInfo.Name != "Id" && memberInfo.Name != "Version")
                {
                    propertyList += GetPropertyMapping(memberInfo);
                }
            }
            return propertyList;
        }

        /// <summary>
        /// Builds the mapping text for one member, or returns an empty string when the member is
        /// not a property.
        /// </summary>
        private string GetPropertyMapping(MemberInfo member)
        {
            string propertyString = "";
            // check that the member is a property
            if (member.MemberType == MemberTypes.Property)
            {
                // here I'm going to check if it's primitive or not
                var typeOfMember = Utilities.GetRealTypeFromMemberProperty(member);
                // Primitive types are checked first, so a type that IsPrimitive accepts never
                // reaches the collection checks. The collection checks compare only the Name,
                // which for IList<Product> is "IList`1", so every closed IList<T> matches.
                if (Utilities.IsPrimitive(typeOfMember))
                {
                    // create primitive property mapping
                    propertyString = ProcessPrimitiveTypeProperty(member) + Environment.NewLine;
                }
                else if (typeOfMember.Name == typeof(System.Collections.Generic.IList<>).Name)
                {
                    // create IList mapping
                    propertyString += ProcessIList(member) + Environment.NewLine;
                }
                else if (typeOfMember.Name == typeof(System.Collections.Generic.IDictionary<,>).Name)
                {
                    // Dictionaries get no mapping; an XML comment naming the property and its type
                    // is written in their place.
                    propertyString = propertyString + "<!-- IDICTIONARY NOT CURRENTLY SUPPORTED FOR " + member.Name + " " + typeOfMember + "-->" + Environment.NewLine;
                }
                else
                {
                    // create many-to-one mapping
                    propertyString += ProcessManyToOne(member) + Environment.NewLine;
                }
                // Adds a blank line after each property's mapping.
                propertyString += Environment.NewLine;
            }
            return propertyString;
        }

        /// <summary>
        /// Example: class Order with property Items of type IList&lt;Product&gt; gives table
        /// order_items_product, key column order_items_id, key FK FK_ORDER_ITEMS_PRODUCT, element
        /// column product_id, element FK FK_PRODUCT_ORDER_ITEMS and class "Ns.Product, Asm".
        /// </summary>
        private string ProcessIList(MemberInfo member)
        {
            // Only properties reach here, so the cast holds. The first generic argument is the
            // list's element type.
            Type memberType = ((PropertyInfo)member).PropertyType.GetGenericArguments()[0];
            string ilistString = ILIST_MAPPING.Replace("{NAME}", member.Name);
            ilistString = ilistString.Replace("{TABLE_NAME}", currentClassType.Name.ToLower() + "_" + member.Name.ToLower() + "_" + memberType.Name.ToLower());
            ilistString = ilistString.Replace("{KEY_COLUMN}", currentClassType.Name.ToLower() + "_" + member.Name.ToLower() + "_id");
            ilistString = ilistString.Replace("{FK_KEY_COLUMN}", "FK_" + currentClassType.Name.ToUpper() + "_" + member.Name.ToUpper() + "_" + memberType.Name.ToUpper());
            ilistString = ilistString.Replace("{CLASS_NAME}", string.Format("{0}.{1}, {2}", memberType.Namespace, memberType.Name, memberType.Assembly.GetName().Name));
            ilistString = ilistString.Replace("{OBJECT_COLUMN}", memberType.Name.ToLower() + "_id");
            ilistString = ilistString.Replace("{FK_OBJECT_COLUMN}", "FK_" + memberType.Name.ToUpper() + "_" + currentClassType.Name.ToUpper() + "_" + member.Name.ToUpper());

            return ilistString;
        }

        /// <summary>
        /// Example: property Customer of type Customer declared on Order gives column customer_id
        /// and foreign key FK_CUSTOMER_ORDER. It uses DeclaringType, so an inherited property is
        /// named after its base class, unlike ProcessIList, which uses currentClassType.
        /// </summary>
        private string ProcessManyToOne(MemberInfo member)
        {
            Type memberType = Utilities.GetRealTypeFromMemberProperty(member);
            string manyToOneString = MANY_TO_ONE_MAPPING.Replace("{NAME}", member.Name);
            manyToOneString = manyToOneString.Replace("{COLUMN}", member.Name.ToLower() + "_id");
            manyToOneString = manyToOneString.Replace("{FULL_CLASS_NAME}", string.Format("{0}.{1}, {2}", memberType.Namespace, memberType.Name, memberType.Assembly.GetName().Name));
            string foreignKey = string.Format("FK_{0}_{1}", member.Name.ToUpper(), member.DeclaringType.Name.ToUpper());

            manyToOneString = manyToOneString.Replace("{FOREIGN_KEY}", foreignKey);

            return manyToOneString;
        }

        /// <summary>
        /// The column is the lowercased property name and the type is the namespace-qualified name,
        /// e.g. a string property Title maps to column title with type System.String.
        /// </summary>
        private string ProcessPrimitiveTypeProperty(MemberInfo member)
        {
            Type typeOfMember = Utilities.GetRealTypeFromMemberProperty(member);
            string propertyString = PROPERTY_MAPPING.Replace("{NAME}", member.Name);
            propertyString = propertyString.Replace("{COLUMN}", member.Name.ToLower());
            propertyString = propertyString.Replace("{TYPE}", typeOfMember.Namespace + "." + typeOfMember.Name);
            return propertyString;
        }

        #endregion

        #region Create Id/Version Methods

        /// <summary>
        /// The id type is written by simple name, e.g. "Int32". The generator is "native" except
        /// for Guid ids, which get "guid".
        /// </summary>
        private string CreateIdNode(MemberInfo memberInfo)
        {
            Type idPropertyType = Utilities.GetRealTypeFromMemberProperty(memberInfo);
            string idString = ID_MAPPING.Replace("{TYPE}", idPropertyType.Name);
            string generatorType = "native";
            if (idPropertyType == typeof (Guid))
            {
                generatorType = "guid";
            }
            idString = idString.Replace("{GENERATOR_TYPE}", generatorType);
            return idString;
        }

        /// <summary>
        /// The member is cast to PropertyInfo, so a Version declared as a field throws
        /// InvalidCastException. Its type passes through Utilities.GetRealType, and only the simple
        /// Name is written.
        /// </summary>
        private string CreateVersionNode(MemberInfo memberInfo)
        {
            Type versionPropertyType = Utilities.GetRealType(((PropertyInfo)memberInfo).PropertyType);
            string versionString = VERSION_MAPPING.Replace("{TYPE}", versionPropertyType.Name);
            return versionString;
        }
        #endregion
    }
}
