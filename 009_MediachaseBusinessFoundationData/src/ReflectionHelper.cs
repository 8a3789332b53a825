using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Mediachase.BusinessFoundation.Data
{
	/// <summary>
	/// Finds types in the assemblies loaded in the application domain.
	/// </summary>
	public static class ReflectionHelper
	{
		/// <summary>
		/// Gets the classes that inherit the type and can be created: none abstract, from every loaded assembly.
		/// </summary>
		public static Type[] GetInheritedClasses(Type baseType)
		{
			var result = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException ex)
				{
					types = ex.Types.Where(t => t != null).ToArray();
				}
				result.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseType)));
			}
			return result.ToArray();
		}
	}
}
