using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
	/// The module manifests known to the <see cref="ModuleManager"/>.
	/// </summary>
	[Serializable()]
	public class ModuleManifestCollection : Collection<ModuleManifest>
	{
		/// <summary>
		/// Gets the first manifest with the name, or null.
		/// </summary>
		public ModuleManifest this[string name]
		{
			get
			{
				foreach (ModuleManifest manifest in this)
				{
					if (manifest.Name == name)
						return manifest;
				}
				return null;
			}
		}

		/// <summary>
		/// Returns a new array of the manifests.
		/// </summary>
		public ModuleManifest[] ToArray()
		{
			ModuleManifest[] items = new ModuleManifest[this.Count];
			this.CopyTo(items, 0);
			return items;
		}
	}
}
