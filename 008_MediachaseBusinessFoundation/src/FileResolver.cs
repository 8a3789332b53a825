using System;
using System.Collections.Generic;
using System.Web;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// The class used to search for a specific file within modules using the configured providers
	/// </summary>
	public sealed class FileResolver
	{
		/// <summary>
		/// The character that is used to split the name parts within a file name
		/// </summary>
		public const char NamePartSplitter = '.';
		/// <summary>
		/// The character that is used to designate that any number characters can be used instead of that character
		/// </summary>
		public const char NamePartAny = '@';
		/// <summary>
		/// The string that is used to designate that a file name can consist of any name characters
		/// </summary>
		public const String NameAny = "@";

		/// <summary>
		/// Initializes a new instance of the <see cref="FileResolver"/> class.
		/// </summary>
		private FileResolver() { }
		/// <summary>
		/// Gets the files using the default provider
		/// </summary>
		/// <param name="structureName">Name of the structure.</param>
		/// <param name="searchPattern">The search pattern.</param>
		/// <param name="selectors">The selectors.</param>
		/// <returns></returns>
		public static FileDescriptor[] GetFiles(String structureName, String searchPattern, params Selector[] selectors)
		{
			// Passing a null group name asks the configuration for its default provider group, so
			// this overload searches only the default providers.
			return GetFiles(structureName, searchPattern, null, selectors);
		}

		/// <summary>
		/// Gets the files using the providers of the specified group
		/// </summary>
		/// <param name="structureName">Name of the structure.</param>
		/// <param name="searchPattern">The search pattern.</param>
		/// <param name="providersGroupName">Name of the providers group.</param>
		/// <param name="selectors">The selectors.</param>
		/// <returns></returns>
		public static FileDescriptor[] GetFiles(String structureName, String searchPattern, String providersGroupName, params Selector[] selectors)
		{
			// Results are appended provider by provider in configuration order, so the same file
			// can appear more than once if several providers report it.
			List<FileDescriptor> retVal = new List<FileDescriptor>();

			// Without a configuration section no provider runs and an empty array is returned
			// rather than null.
			if (BusinessFoundationConfigurationSection.Instance != null)
			{
				// A provider returning null here would make AddRange throw, so each provider is
				// expected to return an empty array when nothing matches.
				foreach (FileProvider provider in BusinessFoundationConfigurationSection.Instance.GetFileResolverProviders(providersGroupName))
				{
					FileDescriptor[] files = provider.GetFiles(structureName, searchPattern, selectors);
					retVal.AddRange(files);
				}
			}

			return retVal.ToArray();
		}

		/// <summary>
		/// Gets the ordered list of modules.
		/// </summary>
		/// <returns></returns>
		public static String[] GetOrderedModules()
		{
			List<String> retVal = new List<String>();
			// With no configuration the result is an empty array; otherwise module names keep the
			// order in which the configuration lists them.
			if(BusinessFoundationConfigurationSection.Instance != null)
			{
				foreach (ModuleElement module in BusinessFoundationConfigurationSection.Instance.FileResolverModuleElements)
				{
					retVal.Add(module.Name);
				}
			}
			return retVal.ToArray();
		}
	}
}
