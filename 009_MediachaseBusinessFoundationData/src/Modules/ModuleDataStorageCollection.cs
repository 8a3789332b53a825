using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data.Modules
{
    /// <summary>
    /// Represents the collection of IModuleMetaDataStorage instances.
    /// </summary>
    [Serializable]
	public class ModuleDataStorageCollection : Collection<ModuleDataStorage>
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleDataStorageCollection"/> class.
        /// </summary>
		public ModuleDataStorageCollection()
		{
		}

		#region item[name]
        /// <summary>
        /// Gets the <see cref="ModuleDataStorageCollection"/> with the specified name.
        /// </summary>
        /// <value></value>
		public ModuleDataStorage this[string name]
		{
			// Returns the first storage whose name matches exactly, or null if none does; the
			// search is linear.
			get
			{
				foreach (ModuleDataStorage storage in this)
				{
					if (storage.Name == name)
						return storage;
				}
				return null;
			}
		}
		#endregion

		#region Contains()
        /// <summary>
        /// Contains the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// <c>true</c> if the collection contains the specified name; otherwise, <c>false</c>.
        /// </returns>
		public bool Contains(string name)
		{
			foreach (ModuleDataStorage storage in this)
			{
				if (storage.Name == name)
					return true;
			}
			return false;
		}
		#endregion

		#region Remove(string name)
        /// <summary>
        /// Removes the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
		public void Remove(string name)
		{
			// Walks backward so RemoveAt does not shift elements not yet checked; every storage
			// with a matching name is removed.
			for (int i = Count - 1; i >= 0; i--)
			{
				if (this[i].Name == name)
					RemoveAt(i);
			}
		} 
		#endregion
	}
}
