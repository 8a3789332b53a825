using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
	/// Can be used to manage modules in the system.
	/// </summary>
	public static class ModuleManager
	{
		/// <summary>
		/// Set only once InitializeActiveModules has called Initialize on every installed module's
		/// configurator. It is read outside the lock first, so later calls skip the lock.
		/// </summary>
		static bool bInitialzied = false;

		/// <summary>
		/// Gets the available modules.
		/// </summary>
		/// <value>The modules.</value>
		public static ModuleManifestCollection Modules { get; set; } =
			new ModuleManifestCollection();

		/// <summary>
		/// Gets the modules available.
		/// </summary>
		/// <returns></returns>
		public static ModuleManifest[] GetAvailableModules()
		{
			return Modules.ToArray();
		}

		/// <summary>
		/// Gets the module manifest by name.
		/// </summary>
		/// <param name="moduleName">Name of the module.</param>
		/// <returns></returns>
		public static ModuleManifest GetModuleManifest(string moduleName)
		{
			// Matching uses string equality on Name, so it is case-sensitive and the first
			// manifest with that name wins. State is written onto the shared manifest instance, so
			// every holder of it sees the refreshed value.
			foreach (ModuleManifest manifest in GetAvailableModules())
				if (manifest.Name == moduleName)
				{
					if (ModuleManager.IsModuleInstalled(manifest))
					{
						manifest.State = ModuleState.Installed;
					}
					else
					{
						manifest.State = ModuleState.Uninstalled;
					}

					return manifest;
				}

			// Null means no manifest with this name is listed in Modules, whether or not a storage
			// with the name exists.
			return null;
		}

		/// <summary>
		/// Gets the installed modules.
		/// </summary>
		/// <returns></returns>
		public static ModuleManifest[] GetInstalledModules()
		{
		    List<ModuleManifest> modules = new List<ModuleManifest>();
			// A storage with no matching manifest in Modules is skipped, so the result can be
			// shorter than the list of installed storages.
			foreach (ModuleDataStorage storage in DataContext.Current.MetaModel.ModuleDataStorages)
			{
				ModuleManifest manifest = ModuleManager.GetModuleManifest(storage.Name);
				if (manifest != null)
			    {
			        modules.Add(manifest);
			    }
			}
            return modules.ToArray();
		}

		/// <summary>
		/// Determines whether [is module installed] [the specified module name].
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		/// 	<c>true</c> if [is module installed] is; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsModuleInstalled(string name)
		{
			return DataContext.Current.MetaModel.ModuleDataStorages.Contains(name);
		}

		/// <summary>
		/// Determines whether [is module installed] [the specified manifest].
		/// </summary>
		/// <param name="manifest">The manifest.</param>
		/// <returns>
		/// 	<c>true</c> if [is module installed] [the specified manifest]; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static bool IsModuleInstalled(ModuleManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");
			return IsModuleInstalled(manifest.Name);
		}

		/// <summary>
		/// Gets the module configurator.
		/// </summary>
		/// <param name="manifest">The manifest.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
	    public static IModuleConfigurator GetModuleConfigurator(ModuleManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");

			return AssemblyUtil.LoadObject<IModuleConfigurator>(manifest.ConfiguratorType);
		}

		#region Install
		/// <summary>
		/// Installs the specified manifest.
		/// </summary>
		/// <param name="manifest">The manifest.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public static void Install(ModuleManifest manifest)
		{
			ModuleManager.Install(manifest, new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection());
		}

		/// <summary>
		/// Installs the specified manifest.
		/// </summary>
		/// <param name="manifest">The manifest.</param>
		/// <param name="attributes">The attributes.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public static void Install(ModuleManifest manifest, Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection attributes)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");

			// Installing an installed module is a no-op. The configurator is not loaded and
			// Initialize is not called again.
			if (ModuleManager.IsModuleInstalled(manifest.Name))
				return;

			IModuleConfigurator configurator = GetModuleConfigurator(manifest);
			// A null configurator means the ConfiguratorType could not be loaded as an
			// IModuleConfigurator. Nothing has been changed yet at this point.
			if (configurator == null)
				throw new ArgumentException("manifest", manifest.ConfiguratorType + " is not a valid configuration type");

			// The storage is added before configurator.Install runs, so the configurator sees the
			// module as installed and can write into storage.Attributes. Both changes are saved
			// together by SaveChanges.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				ModuleDataStorage storage = new ModuleDataStorage(manifest.Name);

				// Copy attributes
				if (attributes != null)
					storage.Attributes.AddRange(attributes);

				DataContext.Current.MetaModel.ModuleDataStorages.Add(storage);
				// The configurator receives the live attribute collection of the new storage,
				// seeded with the caller's attributes, so any values it adds are saved with it.
				configurator.Install(storage.Attributes);
				scope.SaveChanges();
			}

			// Initialize configurator
			configurator.Initialize();
		}
		#endregion

		#region Uninstall

		/// <summary>
		/// Uninstalls the specified manifest.
		/// </summary>
		/// <param name="manifest">The manifest.</param>
		/// <exception cref="ArgumentNullException"></exception>
		/// <exception cref="ArgumentException"></exception>
		public static void Uninstall(ModuleManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");

			// Uninstalling a module that is not installed is a no-op.
			if (!ModuleManager.IsModuleInstalled(manifest.Name))
				return;

			IModuleConfigurator configurator = GetModuleConfigurator(manifest);
			if (configurator == null)
				throw new ArgumentException("manifest", manifest.ConfiguratorType + " is not a valid configuration type");

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Each meta class that has the module active is deactivated first, inside the same
				// edit scope. This way the configurator's Deactivate runs while the module still
				// counts as installed; Deactivate returns early once the storage has been removed.
				foreach (MetaClass metaClass in DataContext.Current.MetaModel.MetaClasses)
					if (ModuleManager.IsModuleActivated(metaClass, manifest))
						ModuleManager.Deactivate(metaClass, manifest);

				configurator.Uninstall();

				// The storage is removed only after configurator.Uninstall, so the configurator
				// can still read its attributes.
				DataContext.Current.MetaModel.ModuleDataStorages.Remove(manifest.Name);
				scope.SaveChanges();
			}
		}
		#endregion

		#region Initialize
		/// <summary>
		/// Initializes the active modules.
		/// </summary>
		public static void InitializeActiveModules()
		{
			// Double-checked locking. The flag is tested again inside the lock, so only one thread
			// runs the initialization. A module whose configurator does not load is skipped
			// without an error.
			if (!bInitialzied)
			{
				// The lock is taken on the type object, so any other code locking
				// typeof(ModuleManager) shares this lock.
				lock (typeof(ModuleManager))
				{
					if (!bInitialzied)
					{
						foreach (ModuleManifest module in GetInstalledModules())
						{
							IModuleConfigurator mc = GetModuleConfigurator(module);
							if (mc != null)
								mc.Initialize();
						}

						// The flag is set after the loop. If a configurator throws, the flag stays
						// false and the next call retries every module.
						bInitialzied = true;
					}
				}
			}
		}
		#endregion

		#region Activate

		/// <summary>
		/// Gets the active modules.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <returns></returns>
		public static ModuleManifest[] GetActiveModules(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass)
		{
		    List<ModuleManifest> modules = new List<ModuleManifest>();
			// The activations stored on the meta class are mapped back to manifests. Activations
			// with no listed manifest are dropped.
			foreach (ModuleDataStorage storage in metaClass.ModuleDataStorages)
			{
				ModuleManifest manifest = ModuleManager.GetModuleManifest(storage.Name);
				if (manifest != null)
				{
                    modules.Add(manifest);
                }
			}
            return modules.ToArray();
		}

		/// <summary>
		/// Determines whether [is module installed] [the specified module name].
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="moduleName">Name of the module.</param>
		/// <returns>
		/// 	<c>true</c> if [is module installed] [the specified module name]; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static bool IsModuleActivated(string metaClass, string moduleName)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (moduleName == null)
				throw new ArgumentNullException("moduleName");

			// If no meta class has this name, the outcome depends on what GetMetaClass does. There
			// is no null check on its result here.
			return DataContext.Current.GetMetaClass(metaClass).ModuleDataStorages.Contains(moduleName);
		}

		/// <summary>
		/// Determines whether [is module installed] [the specified module name].
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="manifest">The manifest.</param>
		/// <returns>
		/// 	<c>true</c> if [is module installed] [the specified module name]; otherwise, <c>false</c>.
		/// </returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static bool IsModuleActivated(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass, ModuleManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");
			return metaClass.ModuleDataStorages.Contains(manifest.Name);
		}

		/// <summary>
		/// Activates the specified module name.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="moduleName">Name of the module.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public static void Activate(string metaClassName, string moduleName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (moduleName == null)
				throw new ArgumentNullException("moduleName");

			// If no manifest has this name, GetModuleManifest returns null and the overload below
			// throws ArgumentNullException for "manifest".
			ModuleManager.Activate(DataContext.Current.GetMetaClass(metaClassName), ModuleManager.GetModuleManifest(moduleName));
		}

		/// <summary>
		/// Activates the specified meta class.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="manifest">The manifest.</param>
		/// <exception cref="ArgumentException">Module is not installed;manifest</exception>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		public static void Activate(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass, ModuleManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");

			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			// A module can only be activated for a meta class after it has been installed
			// system-wide.
			if (!ModuleManager.IsModuleInstalled(manifest.Name))
				throw new ArgumentException("Module is not installed", "manifest");

			IModuleConfigurator configurator = GetModuleConfigurator(manifest);
			if (configurator == null)
				throw new ArgumentException("manifest", manifest.ConfiguratorType + " is not a valid configuration type");

			// The edit scope is opened with the module name, unlike the unnamed scope used by
			// Install. The storage is added before configurator.Activate, so the configurator sees
			// the meta class as activated.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(manifest.Name))
			{
				metaClass.ModuleDataStorages.Add(new ModuleDataStorage(manifest.Name));
				configurator.Activate(metaClass);
				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Deactivates the specified meta class name.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="moduleName">Name of the module.</param>
		/// <exception cref="ArgumentNullException"></exception>
		public static void Deactivate(string metaClassName, string moduleName)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (moduleName == null)
				throw new ArgumentNullException("moduleName");

			// A name with no listed manifest gives null here, which makes the overload below throw
			// ArgumentNullException.
			ModuleManager.Deactivate(DataContext.Current.GetMetaClass(metaClassName), ModuleManager.GetModuleManifest(moduleName));
		}

		/// <summary>
		/// Deactivates the specified meta class.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="manifest">The manifest.</param>
		/// <exception cref="ArgumentException"></exception>
		/// <exception cref="ArgumentNullException"></exception>
		public static void Deactivate(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass, ModuleManifest manifest)
		{
			if (manifest == null)
				throw new ArgumentNullException("manifest");

			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			// A module that is not installed is skipped silently, unlike Activate, which throws in
			// this case.
			if (!ModuleManager.IsModuleInstalled(manifest.Name))
				return;

			IModuleConfigurator configurator = ModuleManager.GetModuleConfigurator(manifest);
			if (configurator == null)
				throw new ArgumentException("manifest", manifest.ConfiguratorType + " is not a valid configuration type");

			// This scope runs with AccessLevel.System. configurator.Deactivate runs before the
			// storage is removed, so it can still reach the module's data on the meta class.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit(manifest.Name, AccessLevel.System))
			{
				configurator.Deactivate(metaClass);

				metaClass.ModuleDataStorages.Remove(manifest.Name);
				scope.SaveChanges();
			}
		}
		#endregion

		#region Get Extension Storage

		/// <summary>
		/// Gets the module storage by specified module name.
		/// </summary>
		/// <param name="moduleName">Name of the module.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static ModuleDataStorage GetModuleDataStorage(string moduleName)
		{
			if (moduleName == null)
				throw new ArgumentNullException("moduleName");

			// The indexer lookup by name is passed through directly. Its result for an unknown
			// name is whatever the collection returns.
			return DataContext.Current.MetaModel.ModuleDataStorages[moduleName];
		}

		/// <summary>
		/// Gets the module storage by specified module name.
		/// </summary>
		/// <param name="moduleName">Name of the module.</param>
		/// <param name="metaClass">The meta class.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static ModuleDataStorage GetModuleDataStorage(string moduleName, string metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (moduleName == null)
				throw new ArgumentNullException("moduleName");

			return DataContext.Current.GetMetaClass(metaClass).ModuleDataStorages[moduleName];
		}

		/// <summary>
		/// Gets the module storage by specified module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static ModuleDataStorage GetModuleDataStorage(ModuleManifest module)
		{
			if (module == null)
				throw new ArgumentNullException("module");

			return DataContext.Current.MetaModel.ModuleDataStorages[module.Name];
		}

		/// <summary>
		/// Gets the module storage by specified module.
		/// </summary>
		/// <param name="module">The module.</param>
		/// <param name="metaClass">The meta class.</param>
		/// <returns></returns>
		/// <exception cref="ArgumentNullException"></exception>
		public static ModuleDataStorage GetModuleDataStorage(ModuleManifest module, Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (module == null)
				throw new ArgumentNullException("module");

			return metaClass.ModuleDataStorages[module.Name];
		}
		#endregion
	}
}
