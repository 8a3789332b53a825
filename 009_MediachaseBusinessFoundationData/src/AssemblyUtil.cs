using System;
using System.ComponentModel;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Loads types and objects named by type strings ("Namespace.Type, Assembly") as they stand in
	/// configuration, manifests and the meta model.
	/// </summary>
	public static class AssemblyUtil
	{
		/// <summary>
		/// Gets the type string "FullName, AssemblyName" of the type.
		/// </summary>
		public static string GetTypeString(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return GetTypeString(type.FullName, type.Assembly.GetName().Name);
		}

		/// <summary>
		/// Gets the type string "typeName, assemblyName".
		/// </summary>
		public static string GetTypeString(string typeName, string assemblyName)
		{
			if (typeName == null)
				throw new ArgumentNullException("typeName");
			if (string.IsNullOrEmpty(assemblyName))
				return typeName;
			return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", typeName, assemblyName);
		}

		/// <summary>
		/// Loads the type; a name without an assembly is looked for in every loaded assembly.
		/// Throws <see cref="TypeLoadException"/> if there is no such type.
		/// </summary>
		public static Type LoadType(string typeName)
		{
			if (typeName == null)
				throw new ArgumentNullException("typeName");

			Type type = Type.GetType(typeName, false);
			if (type == null)
			{
				string name = typeName.Split(',')[0].Trim();
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					type = assembly.GetType(name, false);
					if (type != null)
						break;
				}
			}
			if (type == null)
				throw new TypeLoadException(string.Format(CultureInfo.InvariantCulture, "Could not load type '{0}'.", typeName));
			return type;
		}

		/// <summary>
		/// Creates an object of the named type with its parameterless constructor.
		/// </summary>
		public static object LoadObject(string typeName)
		{
			return Activator.CreateInstance(LoadType(typeName));
		}

		/// <summary>
		/// Creates an object of the named type, which must be assignable to the expected type;
		/// throws <see cref="InvalidCastException"/> otherwise.
		/// </summary>
		public static object LoadObject(string typeName, Type expectedType)
		{
			if (expectedType == null)
				throw new ArgumentNullException("expectedType");

			Type type = LoadType(typeName);
			if (!expectedType.IsAssignableFrom(type))
				throw new InvalidCastException(string.Format(CultureInfo.InvariantCulture, "Type '{0}' is not a '{1}'.", typeName, expectedType.FullName));
			return Activator.CreateInstance(type);
		}

		/// <summary>
		/// Creates an object of the named type and casts it to <typeparamref name="T"/>.
		/// </summary>
		public static T LoadObject<T>(string typeName)
		{
			return (T)LoadObject(typeName);
		}

		/// <summary>
		/// Converts the invariant text form of a value to the type: enums by name, other types
		/// through their type converter.
		/// </summary>
		public static object GetValueFromString(Type type, string value)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			if (value == null)
				return null;
			if (type == typeof(string))
				return value;
			if (type.IsEnum)
				return Enum.Parse(type, value, true);

			Type underlying = Nullable.GetUnderlyingType(type);
			if (underlying != null)
				return value.Length == 0 ? null : GetValueFromString(underlying, value);

			return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, value);
		}
	}
}
