using System;
using System.Collections.Generic;
using System.Globalization;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
	/// Represents a constants, methods and properties for localization extension.
	/// </summary>
	public static class LocalizationManager
	{
		#region Constants

		/// <summary>
		/// Module name.
		/// </summary>
		public const string ModuleName = "McLocalization";
		/// <summary>
		/// Module friendly name.
		/// </summary>
		public const string ModuleFriendlyName = "McLocalization";
		/// <summary>
		/// Installed languages property key name.
		/// </summary>
		public const string InstalledLanguagesProperty = "InstalledLanguages";
		/// <summary>
		/// Localizable fields in metaclass property key name.
		/// </summary>
		public const string LocalizableFieldsProperty = "LocalizableFields";

		/// <summary>
		/// Current application language.
		/// </summary>
		public const string CurrentCultureProperty = "McLocalization_CurrentCulture";

		/// <summary>
		/// Represents the container name for localizable fields.
		/// </summary>
		public const string LocalizableFieldContainerName = "LocalizableField";

		/// <summary>
		/// Represents the container name for installed languages.
		/// </summary>
		public const string LanguageContainerName = "InstalledLanguage";

		#endregion

		#region CreateModuleManifest()
		/// <summary>
		/// Create module manifest.
		/// </summary>
		/// <returns>A ModuleManifest class instance with parameters what describe that modules.</returns>
		public static ModuleManifest CreateModuleManifest()
		{
			return new ModuleManifest
			{
				// Set module name
				Name = ModuleName,
				// Set module friendly name
				FriendlyName = ModuleFriendlyName,
				// Set module creator
				Creator = "Mediachase",
				// Set module url
				CreatorUrl = "http://mediachase.com",
				// Set module description
				Description = "Represents localazable properties",
				// Set module version. Here we get version directly from assembly so it not need to change after re-build
				Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(),
				// Set framework version supported
				FrameworkDescription = { MinVersion = "2.0.0.0", MaxVersion = "2.*.*.*" },
				// Set module functional update version supported
				UpdateDescription = { MinVersion = "2.0.0.0", MaxVersion = "2.*.*.*" },

				// optional, if no install handler need to exclude
				ConfiguratorType = AssemblyUtil.GetTypeString(typeof(LocalizationModuleConfigurator)),
			};
		}
		#endregion

		#region GetInstallLanguages()
		/// <summary>
		/// Gets the install languages.
		/// </summary>
		/// <returns></returns>
		public static string[] GetInstalledLanguages()
		{
			// Settings live in the module-wide storage, not in any meta class, so the language
			// list is shared by every class.
			ModuleDataStorage installStorage = DataContext.Current.GetModuleDataStorage(ModuleName);

			// Returns an empty array when nothing has been installed yet, so callers can iterate
			// without a null check.
			return installStorage.Attributes.GetValue(InstalledLanguagesProperty, new string[0]);
		}
		#endregion

		#region GetLanguageCultureInfo()
		/// <summary>
		/// Gets the <see cref="CultureInfo"/> for the specified culture name.
		/// </summary>
		/// <param name="cultureInfoName">The name of the culture.</param>
		/// <returns></returns>
		public static CultureInfo GetLanguageCultureInfo(string cultureInfoName)
		{
			return new CultureInfo(cultureInfoName);
		}

		/// <summary>
		/// Gets the array of <see cref="CultureInfo"/> objects for all installed languages.
		/// </summary>
		/// <returns></returns>
		public static CultureInfo[] GetInstalledLanguageCultureInfos()
		{
			List<CultureInfo> list = new List<CultureInfo>();
			// Each stored name was normalized by InstallLanguage, so constructing the culture
			// again yields the same culture.
			foreach (string cultureName in LocalizationManager.GetInstalledLanguages())
			{
				list.Add(new CultureInfo(cultureName));
			}

			return list.ToArray();
		}
		#endregion

		#region CheckLanguageName()
		/// <summary>
		/// Checks the name of the language.
		/// </summary>
		/// <param name="languageName">Name of the language.</param>
		/// <returns></returns>
		public static bool CheckLanguageName(string languageName)
		{
			if( languageName == null)
				return false;
			// Validity is decided only by whether the CultureInfo constructor throws; the instance
			// itself is discarded.
			try
			{
				new CultureInfo(languageName);
			}
			catch(Exception ex)
			{
				System.Diagnostics.Trace.WriteLine(ex, "LocalizationManager.CheckLanguageName");
				// Any construction failure, including an unknown culture name, is reported as
				// false rather than rethrown.
				return false;
			}

			return true;
		}
		#endregion

		#region InstallLanguage()
		/// <summary>
		/// Installs the language.
		/// </summary>
		/// <param name="cultureInfoName">Name of the culture info.</param>
		public static void InstallLanguage(string cultureInfoName)
		{
			if (cultureInfoName == null)
				throw new ArgumentNullException("cultureInfoName");
			if (!LocalizationManager.CheckLanguageName(cultureInfoName))
				throw new ArgumentException("Incorrect language Name.", "cultureInfoName");

			// Normalizes the name to the culture's canonical form, so differently cased spellings
			// of one culture map to a single stored entry.
			cultureInfoName = LocalizationManager.GetLanguageCultureInfo(cultureInfoName).Name;

			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit(LocalizationManager.ModuleName, AccessLevel.System))
			{
				ModuleDataStorage installStorage = DataContext.Current.GetModuleDataStorage(ModuleName);

				List<string> langs = new List<string>( installStorage.Attributes.GetValue(
					LocalizationManager.InstalledLanguagesProperty, new string[0]) );

				// Installing an already installed language changes nothing, but the edit scope is
				// still saved.
				if (!langs.Contains(cultureInfoName))
				{
					langs.Add(cultureInfoName);
					installStorage.Attributes[InstalledLanguagesProperty] = langs.ToArray();

					// Every meta class already marked localizable gets a new per-language column
					// for this culture, so the list and the columns stay in step.
					foreach (MetaClass metaClass in DataContext.Current.MetaModel.MetaClasses)
					{
						foreach (MetaField field in GetLocalizableFields(metaClass))
						{
							InnerActivateLanguageByMetaField(field, cultureInfoName);
						}
					}
				}

				editScope.SaveChanges();
			}
		}
		#endregion

		#region UninstallLanguage()
		/// <summary>
		/// Uninstalls the language.
		/// </summary>
		/// <param name="cultureInfoName">Name of the culture info.</param>
		public static void UninstallLanguage(string cultureInfoName)
		{
			if (cultureInfoName == null)
				throw new ArgumentNullException("cultureInfoName");
			if (!LocalizationManager.CheckLanguageName(cultureInfoName))
				throw new ArgumentException("Incorrect language Name.", "cultureInfoName");

			// Normalizes with the same rule as InstallLanguage; otherwise the Contains check below
			// could miss the stored spelling.
			cultureInfoName = LocalizationManager.GetLanguageCultureInfo(cultureInfoName).Name;

			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit(LocalizationManager.ModuleName, AccessLevel.System))
			{
				ModuleDataStorage installStorage = DataContext.Current.GetModuleDataStorage(ModuleName);

				List<string> langs = new List<string>( installStorage.Attributes.GetValue(InstalledLanguagesProperty,
					new string[0]) );

				if (langs.Contains(cultureInfoName))
				{
					// Columns are dropped before the language leaves the list; an unknown language
					// is a no-op.
					foreach (MetaClass metaClass in DataContext.Current.MetaModel.MetaClasses)
					{
						foreach (MetaField field in GetLocalizableFields(metaClass))
						{
							InnerDeactivateLanguageByMetaField(field, cultureInfoName);
						}
					}

					langs.Remove(cultureInfoName);
					installStorage.Attributes[InstalledLanguagesProperty] = langs.ToArray();
				}

				editScope.SaveChanges();
			}
		}
		#endregion

		#region GetLocalizableFields()
		/// <summary>
		/// Gets the array of localizable fields for the sppecified metaclass name.
		/// </summary>
		/// <param name="metaClass">The name of the metaclass.</param>
		/// <returns>Returns <see cref="string[]"/> array of localizable field names.</returns>
		public static string[] GetLocalizableFields(string metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			// GetMetaClass is called directly, so a missing class name does not reach the
			// null-storage branch below.
			ModuleDataStorage storage = DataContext.Current.GetMetaClass(metaClass).ModuleDataStorages[ModuleName];
			// A class where the module was never activated has no storage and therefore no
			// localizable fields.
			if (storage == null)
				return new string[0];
			return storage.Attributes.GetValue(LocalizableFieldsProperty, new string[0]);
		}
		/// <summary>
		/// Gets the array of localizable <see cref="MetaField"/> objects for the specified metaclass instance.
		/// </summary>
		/// <param name="metaClass">The metaclass.</param>
		/// <returns></returns>
		public static MetaField[] GetLocalizableFields(MetaClass metaClass)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			ModuleDataStorage storage = metaClass.ModuleDataStorages[ModuleName];
			List<MetaField> list = new List<MetaField>();
			if (storage != null)
			{
				// Names that no longer match a field of the class are skipped, so the result can
				// be shorter than the stored list.
				foreach (string fieldName in storage.Attributes.GetValue(LocalizableFieldsProperty, new string[0]))
				{
					MetaField field = metaClass.Fields[fieldName];
					if (field != null)
						list.Add(field);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Determines whether field is localizable by the specified meta class name and meta field name.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="metaField">The meta field.</param>
		/// <returns>
		/// 	<c>true</c> if field is localizable; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsFieldLocalizable(string metaClass, string metaField)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			return IsFieldLocalizable(DataContext.Current.GetMetaClass(metaClass).Fields[metaField]);
		}

		/// <summary>
		/// Determines whether field is localizable by the specified meta field instance.
		/// </summary>
		/// <param name="metaField">The meta field.</param>
		/// <returns>
		/// 	<c>true</c> if field is localizable; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsFieldLocalizable(MetaField metaField)
		{
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			// Comparison is by exact, case-sensitive name against the stored list.
			ModuleDataStorage storage = metaField.MetaClass.ModuleDataStorages[ModuleName];
			if (storage != null)
			{
				foreach (string fieldName in storage.Attributes.GetValue(LocalizableFieldsProperty, new string[0]))
				{
					if (metaField.Name == fieldName)
						return true;
				}
			}
			return false;
		}
		#endregion

		#region ActivateFieldLocalization()
		/// <summary>
		/// Activates field localization.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="metaField">The meta field.</param>
		public static void ActivateFieldLocalization(string metaClass, string metaField)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			ActivateFieldLocalization(DataContext.Current.GetMetaClass(metaClass).Fields[metaField]);
		}

		/// <summary>
		/// Activates field localization.
		/// </summary>
		/// <param name="metaField">The meta field.</param>
		public static void ActivateFieldLocalization(MetaField metaField)
		{
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit(LocalizationManager.ModuleName, AccessLevel.System))
			{
				// Localization must already be activated on the class; the module storage is how
				// that shows.
				ModuleDataStorage storage = metaField.MetaClass.ModuleDataStorages[ModuleName];
				if (storage == null)
					throw new InvalidOperationException("You should activate localizitation module in '" + metaField.MetaClass.Name + "' meta class.");

				List<string> localizableFields = new List<string>( storage.Attributes.GetValue(LocalizationManager.LocalizableFieldsProperty, new string[0]) );
				// No duplicate check: activating the same field twice stores its name twice and
				// asks for its language columns again.
				localizableFields.Add(metaField.Name);
				storage.Attributes[LocalizableFieldsProperty] = localizableFields.ToArray();

				// One column is created per installed language; with no languages installed only
				// the name is recorded.
				foreach (string cultureInfoName in GetInstalledLanguages())
				{
					InnerActivateLanguageByMetaField(metaField, cultureInfoName);
				}

				editScope.SaveChanges();
			}
		}
		#endregion

		#region DeactivateFieldLocalization()
		/// <summary>
		/// Deactivates field localization.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="metaField">The meta field.</param>
		public static void DeactivateFieldLocalization(string metaClass, string metaField)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			DeactivateFieldLocalization(DataContext.Current.GetMetaClass(metaClass).Fields[metaField]);
		}

		/// <summary>
		/// Deactivates field localization.
		/// </summary>
		/// <param name="metaField">The meta field.</param>
		public static void DeactivateFieldLocalization(MetaField metaField)
		{
			if (metaField == null)
				throw new ArgumentNullException("metaField");
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit(LocalizationManager.ModuleName, AccessLevel.System))
			{
				ModuleDataStorage storage = metaField.MetaClass.ModuleDataStorages[ModuleName];
				if (storage == null)
					throw new InvalidOperationException("You should activate localizitation module in '" + metaField.MetaClass.Name + "' meta class.");


				// Columns go first so each one is removed while the field is still listed as
				// localizable.
				foreach (string cultureInfoName in GetInstalledLanguages())
				{
					InnerDeactivateLanguageByMetaField(metaField, cultureInfoName);
				}
				
				List<string> localizableFields = new List<string>( storage.Attributes.GetValue(
					LocalizationManager.LocalizableFieldsProperty, new string[0]) );
				// List.Remove drops only the first occurrence, so a name stored twice stays listed
				// once.
				localizableFields.Remove(metaField.Name);
				storage.Attributes[LocalizableFieldsProperty] = localizableFields.ToArray();


				editScope.SaveChanges();
			}
		}
		#endregion

		#region InnerActivateLanguageByMetaField()
		/// <summary>
		/// Creates the column named by GetLanguageFieldName, copying type, default value and
		/// attributes from the neutral field; the literal true is passed straight through to
		/// CreateMetaField.
		/// </summary>
		private static MetaField InnerActivateLanguageByMetaField(MetaField field, string cultureInfoName)
		{
			if (field == null)
				throw new ArgumentNullException("field");
			if (cultureInfoName == null)
				throw new ArgumentNullException("cultureInfoName");
			MetaClass metaClass = field.MetaClass;
			CultureInfo cultureInfo = LocalizationManager.GetLanguageCultureInfo(cultureInfoName);
			string name = GetLanguageFieldName(cultureInfoName, field.Name);
			// For example, a field shown as "Title" gets the friendly name "Title (Deutsch)" for a
			// German culture.
			string friendlyName = field.FriendlyName + " (" + cultureInfo.NativeName + ")";
			return metaClass.CreateMetaField(name, friendlyName, field.TypeName,
				true,
				field.DefaultValue,
                field.Attributes);
		}
		#endregion

		#region LanguageDeactivate()
		private static void InnerDeactivateLanguageByMetaField(MetaField field, string cultureInfoName)
		{
			if (field == null)
				throw new ArgumentNullException("field");
			if (cultureInfoName == null)
				throw new ArgumentNullException("cultureInfoName");
			MetaClass metaClass = field.MetaClass;
			string name = GetLanguageFieldName(cultureInfoName, field.Name);
			// The existence check lets this run for columns that were already removed.
			if ( metaClass.Fields.Contains(name) )
				metaClass.DeleteMetaField(name);
		}
		#endregion

		#region CurrentLanguage
		/// <summary>
		/// Gets or sets the current language.
		/// </summary>
		/// <value>The current language.</value>
		public static string CurrentCulture
		{
			get
			{
				// Null when no culture has been set for the current data context.
				return DataContext.Current.Attributes.GetValue(CurrentCultureProperty, (string)null);
			}
			set
			{
				if (value != null)
				{
					// Normalizes to the canonical culture name; an invalid name throws here,
					// before anything is stored. Null clears the setting.
					value = LocalizationManager.GetLanguageCultureInfo(value).Name;
				}
				DataContext.Current.Attributes.SetValue(CurrentCultureProperty, value);
			}
		}
		#endregion

		#region GetLanguageFieldName()
		/// <summary>
		/// Gets the language field name.
		/// </summary>
		/// <param name="cultureInfoName">Name of the culture info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns></returns>
		public static string GetLanguageFieldName(string cultureInfoName, string fieldName)
		{
			if (cultureInfoName == null)
				throw new ArgumentNullException("cultureInfoName");
			if (fieldName == null)
				throw new ArgumentNullException("fieldName");
			CultureInfo cultureInfo = LocalizationManager.GetLanguageCultureInfo(cultureInfoName);
			// The suffix is the three-letter Windows language name, so two cultures that share it,
			// such as regional variants of one language, map to the same column.
			return fieldName + "_" + cultureInfo.ThreeLetterWindowsLanguageName;
		}

		/// <summary>
		/// Gets the language field name.
		/// </summary>
		/// <param name="cultureInfo">The culture info.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <returns></returns>
		public static string GetLanguageFieldName(CultureInfo cultureInfo, string fieldName)
		{
			if (cultureInfo == null)
				throw new ArgumentNullException("cultureInfo");
			if (fieldName == null)
				throw new ArgumentNullException("fieldName");
			return fieldName + "_" + LocalizationManager.GetLanguageSuffix(cultureInfo);
		}

		#endregion

		#region GetLanguageSuffix()
		/// <summary>
		/// Gets the language suffix.
		/// </summary>
		/// <param name="cultureInfoName">Name of the culture info.</param>
		/// <returns></returns>
		public static string GetLanguageSuffix(string cultureInfoName)
		{
			if (cultureInfoName == null)
				throw new ArgumentNullException("cultureInfoName");
			CultureInfo cultureInfo = LocalizationManager.GetLanguageCultureInfo(cultureInfoName);
			return cultureInfo.ThreeLetterWindowsLanguageName;
		}

		/// <summary>
		/// Gets the language suffix.
		/// </summary>
		/// <param name="cultureInfo">The culture info.</param>
		/// <returns></returns>
		public static string GetLanguageSuffix(CultureInfo cultureInfo)
		{
			if (cultureInfo == null)
				throw new ArgumentNullException("cultureInfo");
			return cultureInfo.ThreeLetterWindowsLanguageName;
		}
		#endregion

		#region CopyLocalizableToNeutral(), CopyNeutralToLocalizable
		/// <summary>
		/// Copies the localizable to neutral.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public static void CopyLocalizableToNeutral(EntityObject entity)
		{
			// If culture is not specified; don't copy.
			if (String.IsNullOrEmpty(LocalizationManager.CurrentCulture))
				return;

			// Reads the list stored for the entity's class; names whose properties are absent on
			// this entity are skipped below.
			foreach (string fieldName in LocalizationManager.GetLocalizableFields(entity.MetaClassName))
			{
				string localizedFieldName = LocalizationManager.GetLanguageFieldName(
					LocalizationManager.CurrentCulture, fieldName);

				// A null localized value leaves the neutral value untouched, so untranslated
				// records fall back to the neutral text.
				if (entity.Properties.Contains(fieldName) && entity.Properties.Contains(localizedFieldName) && entity[localizedFieldName] != null)
					entity[fieldName] = entity[localizedFieldName];
			}
		}

		/// <summary>
		/// Copies the neutral to localizable.
		/// </summary>
		/// <param name="entity">The entity.</param>
		public static void CopyNeutralToLocalizable(EntityObject entity)
		{
			// If culture is not specified; don't copy.
			if (String.IsNullOrEmpty(LocalizationManager.CurrentCulture))
				return;

			foreach (string fieldName in LocalizationManager.GetLocalizableFields(entity.MetaClassName))
			{
				string localizedFieldName = LocalizationManager.GetLanguageFieldName(
					LocalizationManager.CurrentCulture, fieldName);

				// Copied whenever the neutral property is present on the entity being updated.
				if (entity.Properties.Contains(fieldName))
					entity[localizedFieldName] = entity[fieldName];

				// remove original fields property
				entity.Properties.Remove(fieldName);
			}
		}

		#endregion
	}
}

namespace Mediachase.BusinessFoundation.Data.Modules
{
	/// <summary>
    /// Represents the default implementation of the IModuleConfigurator and ISchemaElementHandler interfaces 
    /// for the Localization Module.
	/// </summary>
	public sealed class LocalizationModuleConfigurator : IModuleConfigurator, IModuleSchemaElementHandler, Meta.Schema.ISchemaElementHandler
	{
		#region LocalizationModuleConfigurator
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizationModuleConfigurator"/> class.
		/// </summary>
		public LocalizationModuleConfigurator()
		{
		}
		#endregion

		#region EventHandlers
		/// <summary>
		/// Deleting a localizable field first removes its per-language columns and its entry in the
		/// localizable list.
		/// </summary>
		private static void MetaClassManager_MetaFieldDeleting(object sender, MetaFieldEventArgs e)
		{
			if (ModuleManager.IsModuleActivated(e.MetaClass.Name, LocalizationManager.ModuleName))
			{
				if (LocalizationManager.IsFieldLocalizable(e.MetaField))
					LocalizationManager.DeactivateFieldLocalization(e.MetaField);
			}
		}
		#endregion

		#region IModuleConfigurator Members

		#region Install()
		/// <summary>
		/// Called when the assembly file has been installed.
		/// </summary>
		/// <param name="attributes"></param>
		public void Install(AttributeCollection attributes)
		{
		}
		#endregion

		#region Uninstall()
		/// <summary>
		/// Called when the assembly file has been uninstalled, enabling you to add code to remove 
		/// any entries in the configuration file added by the assembly during its installation.
		/// </summary>
		public void Uninstall()
		{
		}
		#endregion

		#region Update()
		/// <summary>
		/// Called when the module has been updated. Use in order to update schema if this needed.
		/// </summary>
		public void Update()
		{
		}
		#endregion

		#region Initialize()
		/// <summary>
		/// Called when IConfigurator instance is create.
		/// </summary>
		public void Initialize()
		{
			// Removing before adding keeps a single subscription when Initialize runs more than
			// once; the handler is static, so it is the same delegate.
			MetaClassManager.MetaFieldDeleting -= new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);
			MetaClassManager.MetaFieldDeleting += new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);
		}
		#endregion

		#region Activate()
		/// <summary>
		/// Activate the IConfigurator in local meta class.
		/// </summary>
		public void Activate(MetaClass metaClass)
		{
		}
		#endregion

		#region Deactivate()
		/// <summary>
		/// Deactivates the IConfigurator in local meta class.
		/// </summary>
		/// <param name="metaClass"></param>
		public void Deactivate(MetaClass metaClass)
		{
			// Drops all per-language columns of this class when the module is turned off for it.
			foreach (MetaField field in LocalizationManager.GetLocalizableFields(metaClass))
			{
				LocalizationManager.DeactivateFieldLocalization(field);
			}
		}
		#endregion

		#region GetSupportedMethods()
		/// <summary>
		/// Gets the supported methods.
		/// </summary>
		/// <returns></returns>
		public MethodInfo[] GetSupportedMethods()
		{
			return new MethodInfo[0];
		}
		#endregion

		#endregion

		#region IModuleSchemaElementHandler Members
		/// <summary>
		/// Gets the schema element handler.
		/// </summary>
		/// <returns></returns>
		public IModuleSchemaElementHandler GetSchemaElementHandler()
		{
			return this;
		}
		#endregion

		#region ISchemaElementHandler Members


		void IModuleSchemaElementHandler.InitializeGlobalStorage(Meta.Schema.SchemaContainer container)
		{
			// One container holds the installed languages, each element keyed by its Name.
			Meta.Schema.SchemaContainer languagesContainer = new Meta.Schema.SchemaContainer(LocalizationManager.LanguageContainerName, LocalizationManager.LanguageContainerName, "Name");
			languagesContainer.HandlerTypeName = AssemblyUtil.GetTypeString(typeof(LocalizationModuleConfigurator));
			languagesContainer.AddOrderId = container.AddOrderId;
			languagesContainer.DataType = Meta.Schema.SchemaElementDataType.Text;
			container.ChildElements.Add(languagesContainer);
		}

		void IModuleSchemaElementHandler.InitializeMetaClassStorage(Meta.Schema.SchemaContainer container)
		{
			// One container per meta class lists its localizable fields, keyed by Name.
			Meta.Schema.SchemaContainer localizableFieldsContainer = new Meta.Schema.SchemaContainer(LocalizationManager.LocalizableFieldContainerName, LocalizationManager.LocalizableFieldContainerName, "Name");
			localizableFieldsContainer.HandlerTypeName = AssemblyUtil.GetTypeString(typeof(LocalizationModuleConfigurator));
			localizableFieldsContainer.AddOrderId = container.AddOrderId;
			localizableFieldsContainer.DataType = Meta.Schema.SchemaElementDataType.Text;
			container.ChildElements.Add(localizableFieldsContainer);
		}
		Mediachase.BusinessFoundation.Data.Meta.Schema.MetaModelElement[] Mediachase.BusinessFoundation.Data.Meta.Schema.ISchemaElementHandler.GetAvailableElements(string[] parentKeys, string containerId, Mediachase.BusinessFoundation.Data.Meta.Management.AccessLevel outputLevel)
		{
			List<Meta.Schema.MetaModelElement> list = new List<Meta.Schema.MetaModelElement>();

			switch( containerId )
			{
				case LocalizationManager.LanguageContainerName:
					if( ModuleManager.IsModuleInstalled(LocalizationManager.ModuleName) )
					{
						string[] installedLanguages = LocalizationManager.GetInstalledLanguages();
						for (int i = 0; i < installedLanguages.Length; i++)
						{
							string lang = installedLanguages[i];
							Meta.Schema.MetaModelElement element = 
								new Meta.Schema.MetaModelElement(
									 LocalizationManager.ModuleName,
									 outputLevel,
									 parentKeys,
									 containerId, 
									lang, 
									new System.Globalization.CultureInfo(lang).DisplayName);
							
							list.Add(element);
						}
					}
					break;
				case LocalizationManager.LocalizableFieldContainerName:
					// The first parent key is taken as the meta class name; this path requires at
					// least one parent key.
					string metaClassName = parentKeys[0];
					if( ModuleManager.IsModuleActivated(metaClassName, LocalizationManager.ModuleName) )
					{
						string[] localizableFields = LocalizationManager.GetLocalizableFields(metaClassName);
						for (int i = 0; i < localizableFields.Length; i++)
						{
							string field = localizableFields[i];
							// Each stored name is looked up as a field of the class; a name with
							// no matching field makes this line throw.
							string friendlyName = DataContext.Current.GetMetaClass(metaClassName).Fields[field].FriendlyName;
							Meta.Schema.MetaModelElement element = 
								new Meta.Schema.MetaModelElement(
								LocalizationManager.ModuleName, 
								outputLevel,
								parentKeys,
								containerId, 
								field,
								friendlyName);

							list.Add(element);
						}
					}
					break;
			}

			return list.ToArray();
		}

		void Mediachase.BusinessFoundation.Data.Meta.Schema.ISchemaElementHandler.BeforeWriteElements(System.Xml.XmlWriter writer, string[] parentKeys, string containerId)
		{
		}

		void Mediachase.BusinessFoundation.Data.Meta.Schema.ISchemaElementHandler.WriteStartElement(System.Xml.XmlWriter writer, Mediachase.BusinessFoundation.Data.Meta.Schema.MetaModelElement element)
		{
			switch (element.ContainerId)
			{
				case LocalizationManager.LocalizableFieldContainerName:
					writer.WriteStartElement(LocalizationManager.LocalizableFieldContainerName);
					// Only the name is written; languages and fields are restored from it, and
					// friendly names are not exported.
					writer.WriteElementString("Name", element.Name);
					break;
				case LocalizationManager.LanguageContainerName:
					writer.WriteStartElement(LocalizationManager.LanguageContainerName);
					writer.WriteElementString("Name", element.Name);
					break;
			}
		}

		void Mediachase.BusinessFoundation.Data.Meta.Schema.ISchemaElementHandler.WriteEndElement(System.Xml.XmlWriter writer, Mediachase.BusinessFoundation.Data.Meta.Schema.MetaModelElement element)
		{
			switch (element.ContainerId)
			{
				case LocalizationManager.LocalizableFieldContainerName:
				case LocalizationManager.LanguageContainerName:
					writer.WriteEndElement();
					break;
			}
		}

		public void AfterWriteElements(System.Xml.XmlWriter writer, string[] parentKeys, string containerId)
		{
		}

		public void WriteElementProperties(System.Xml.XmlWriter writer, Meta.Schema.MetaModelElement element)
		{
		}

		void Mediachase.BusinessFoundation.Data.Meta.Schema.ISchemaElementHandler.ExecuteCommand(Mediachase.BusinessFoundation.Data.Meta.Schema.SyncCommand cmd)
		{
			// Sync commands are not handled by this module, so any call throws.
			throw new NotSupportedException();
		}

		int Mediachase.BusinessFoundation.Data.Meta.Schema.ISchemaElementHandler.GetSyncCommandOrderId(Mediachase.BusinessFoundation.Data.Meta.Schema.SyncCommand cmd)
		{
			throw new NotSupportedException();
		}
		#endregion
	}
}
