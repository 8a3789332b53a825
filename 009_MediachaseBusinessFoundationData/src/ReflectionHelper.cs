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
		/// Gets the public classes that inherit the type and can be created (none abstract), from every loaded assembly.
		/// </summary>
		public static Type[] GetInheritedClasses(Type baseType)
		{
			var result = new List<Type>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
			{
				Type[] types;
				try
				{
					types = assembly.GetExportedTypes();
				}
				catch (Exception ex) when (ex is ReflectionTypeLoadException || ex is System.IO.FileNotFoundException || ex is NotSupportedException)
				{
					continue;
				}
				result.AddRange(types.Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseType)));
			}
			return result.ToArray();
		}
	}
}
