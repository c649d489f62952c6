using System;
using System.Collections.Generic;
using System.Reflection;

namespace Core
{
	/// <summary>
	/// Utilities holds the helpers that all the generators share: the namespaces of the generated layers and the names of types
	/// </summary>
	public static class Utilities
	{
		//The C# keywords of the CLR built-in types, by the name of the type
		private static readonly Dictionary<string, string> COMMON_NAMES = new Dictionary<string, string>
		{
			{ "Boolean", "bool" }, { "Byte", "byte" }, { "SByte", "sbyte" }, { "Char", "char" },
			{ "Int16", "short" }, { "UInt16", "ushort" }, { "Int32", "int" }, { "UInt32", "uint" },
			{ "Int64", "long" }, { "UInt64", "ulong" }, { "Single", "float" }, { "Double", "double" },
			{ "Decimal", "decimal" }, { "String", "string" }, { "Object", "object" }
		};

		#region Namespaces
		/// <summary>
		/// Gets the namespace of the model classes
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetModelNameSpace(string nameSpace)
		{
			return nameSpace;
		}

		/// <summary>
		/// Gets the namespace of the dao interfaces and the nhibernate daos
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetDaoNameSpace(string nameSpace)
		{
			return nameSpace + ".Dao";
		}

		/// <summary>
		/// Gets the namespace of the filters, which are written beside the daos
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetFilterNameSpace(string nameSpace)
		{
			return GetDaoNameSpace(nameSpace);
		}

		/// <summary>
		/// Gets the namespace of the dao support classes
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetDaoSupportNameSpace(string nameSpace)
		{
			return GetDaoNameSpace(nameSpace) + ".Support";
		}

		/// <summary>
		/// Gets the namespace of the logic actions
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetLogicNameSpace(string nameSpace)
		{
			return GetRootNameSpace(nameSpace) + ".Logic";
		}

		/// <summary>
		/// Gets the namespace of the application's support classes
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetSupportNameSpace(string nameSpace)
		{
			return GetRootNameSpace(nameSpace) + ".Support";
		}

		/// <summary>
		/// Gets the namespace of the application's request support classes, such as ParameterNames
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		public static string GetSupportRequestNameSpace(string nameSpace)
		{
			return GetSupportNameSpace(nameSpace) + ".Request";
		}

		/// <summary>
		/// Gets the application's root namespace: the model's namespace less its last segment
		/// </summary>
		/// <param name="nameSpace">The namespace of a model class</param>
		private static string GetRootNameSpace(string nameSpace)
		{
			int lastDot = nameSpace.LastIndexOf('.');
			return lastDot < 0 ? nameSpace : nameSpace.Substring(0, lastDot);
		}
		#endregion //Namespaces

		#region Types
		/// <summary>
		/// Gets the underlying type of a Nullable, or the type itself
		/// </summary>
		/// <param name="type">The type</param>
		public static Type GetRealType(Type type)
		{
			return Nullable.GetUnderlyingType(type) ?? type;
		}

		/// <summary>
		/// Gets the real type of a property
		/// </summary>
		/// <param name="member">The property</param>
		public static Type GetRealTypeFromMemberProperty(MemberInfo member)
		{
			return GetRealType(((PropertyInfo)member).PropertyType);
		}

		/// <summary>
		/// Gets the C# keyword for the name of a built-in type, or the name itself
		/// </summary>
		/// <param name="typeName">The name of the type, i.e. Int32</param>
		public static string GetCommonNameForType(string typeName)
		{
			string commonName;
			return COMMON_NAMES.TryGetValue(typeName, out commonName) ? commonName : typeName;
		}

		/// <summary>
		/// Gets the given text with its first letter in upper case
		/// </summary>
		/// <param name="text">The text</param>
		public static string Capitalize(string text)
		{
			return text.Substring(0, 1).ToUpper() + text.Substring(1);
		}

		/// <summary>
		/// Gets whether the type maps to a single column
		/// </summary>
		/// <param name="type">The type</param>
		public static bool IsPrimitive(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(Guid);
		}
		#endregion //Types
	}
}
