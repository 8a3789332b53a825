using System;
using System.Configuration.Provider;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A source of module files for <see cref="FileResolver"/>, configured under fileResolverProviders.
	/// </summary>
	public abstract class FileProvider : ProviderBase
	{
		/// <summary>
		/// Gets the files of a structure (a folder name such as "FormDocuments") that match the search
		/// pattern and the selectors.
		/// </summary>
		/// <param name="structureName">Name of the structure.</param>
		/// <param name="searchPattern">The search pattern.</param>
		/// <param name="selectors">The selectors.</param>
		/// <returns>The files found; an empty array when none.</returns>
		public abstract FileDescriptor[] GetFiles(string structureName, string searchPattern, Selector[] selectors);
	}
}
