/*
 * Reads the "Mediachase.BusinessFoundation/BusinessFoundationSettings" section from application
 * configuration and exposes its parts: the connection, meta UI types, file resolver providers and
 * groups, XML builder settings, filter expression providers, field type visibility rules and blob
 * settings. The section object is loaded once and cached in a static field behind a double-checked
 * lock. The file resolver and filter expression provider collections are built the same lazy way
 * on first use and then reused. GetFileResolverProviders resolves a group name to provider
 * instances, falling back first to the default group and then to every configured provider. The
 * CheckMetaFieldTypeVisibility overloads all lead to one method that walks wildcard rules,
 * described by FieldTypeRuleElement and FieldTypesVisibilityCollection, and returns the Visible
 * flag of the first matching rule.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.Web.Configuration;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Blob.Configuration;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Core.Configuration;

namespace Mediachase.BusinessFoundation.Configuration
{
    /// <summary>
    /// Provide configuration via web.config
    /// </summary>
    public class BusinessFoundationConfigurationSection : ConfigurationSection
    {
        #region Constructors

        /// <summary>
        /// These names are used as indexer keys into the section, so each must stay identical to
        /// the name in the matching ConfigurationProperty attribute, or the property reads a
        /// missing entry.
        /// </summary>
        private const string _fileResolverProvidersName = "fileResolverProviders";
        private const string _fileResolverGroupsName = "fileResolverGroups";
        private const string _fileResolverModulesName = "fileResolverModules";

        private const string _xmlBuilderCustomizationProvidersName = "xmlBuilderCustomizationProviders";
        private const string _xmlBuilderDebugName = "xmlBuilderDebug";

        /// <summary>
        /// Volatile makes sure that a thread passing the unlocked null check in Instance sees the
        /// reference only after it has been assigned inside the lock.
        /// </summary>
        private static volatile BusinessFoundationConfigurationSection _instance;
		/// <summary>
		/// One static monitor guards both the singleton load and the instance-level file resolver
		/// provider cache.
		/// </summary>
		private static object _lockObject = new object();

        /// <summary>
        /// Stays null until the first GetFileResolverProviders call fills it, and is reused for
        /// every call after that.
        /// </summary>
        private ProviderCollection _fileResolverProviders;
		/// <summary>
		/// Filled on first access to FilterExpressionProviderCollection.
		/// </summary>
		private ProviderCollection _filterExpressionProviders;

        public BusinessFoundationConfigurationSection()
            : base()
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Singleton instance of current <see cref="BusinessFoundationConfigurationSection"/> configuration.
        /// </summary>
        /// <value>The instance.</value>
        public static BusinessFoundationConfigurationSection Instance
        {
            get
            {
                // The outer check skips the lock once the section is cached, and the inner check
                // keeps two threads that both saw null from loading it twice. When the section is
                // not declared, GetSection returns null, so _instance stays null, the lock is
                // taken on every call and callers receive null, a case
                // CheckMetaFieldTypeVisibility handles.
                if (_instance == null)
                {
                    lock (_lockObject)
                    {
                        if (_instance == null)
                        {
							// The cast throws InvalidCastException if the section path is
							// registered with a different handler type.
							_instance = (BusinessFoundationConfigurationSection)ConfigurationManager.GetSection("Mediachase.BusinessFoundation/BusinessFoundationSettings");
                        }
                    }
                }
                return _instance;
            }
        }

		/// <summary>
		/// Gets the Meta UI types configuration element.
		/// </summary>
		/// <value>The meta UI types.</value>
		[ConfigurationProperty("metaUITypes", IsDefaultCollection = true)]
		public MetaUITypeLocationElementCollection MetaUITypes
		{
			get
			{
				return (MetaUITypeLocationElementCollection)this["metaUITypes"];
			}
		}

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <value>The connection.</value>
        [ConfigurationProperty("Connection", IsRequired=true)]
        public BusinessFoundationConnectionElement Connection
        {
            get
            {
                // Because the property is required, reading the section fails with a configuration
                // error when the Connection element is absent.
                return (BusinessFoundationConnectionElement)this["Connection"];
            }
        }

        /// <summary>
        /// Gets all file resolver providers
        /// </summary>
        public FileProvider[] GetFileResolverProviders(string groupName)
        {
            #region Load Providers Into _fileResolverProvider
            // Providers are created only once per section instance; InstantiateProviders builds
            // each configured provider and requires it to be a FileProvider.
            if (this._fileResolverProviders == null)
            {
                lock (_lockObject)
                {
                    if (this._fileResolverProviders == null)
                    {
                        ProviderCollection providerCollection = new ProviderCollection();
                        ProvidersHelper.InstantiateProviders(FileResolverProviderElements, providerCollection, typeof(FileProvider));
                        // The field is assigned only after the collection is fully populated, so a
                        // thread that reads it outside the lock never sees a partly filled
                        // collection.
                        this._fileResolverProviders = providerCollection;
                    }
                }
            }
            #endregion

            #region Choose grouping
            List<FileProvider> providers = new List<FileProvider>();
            // Group resolution example: with groupName null and DefaultGroup "main", the providers
            // listed under group "main" are returned; if DefaultGroup is also empty, every
            // configured provider is returned.
            if (String.IsNullOrEmpty(groupName))
                groupName = FileResolverGroupElements.DefaultGroup;

            if (String.IsNullOrEmpty(groupName))
            {
                // Providers come back in the order of the fileResolverProviders configuration
                // entries; an entry that does not resolve to a FileProvider is skipped.
                foreach (ProviderSettings provider in FileResolverProviderElements)
                {
                    FileProvider obj = this._fileResolverProviders[provider.Name] as FileProvider;
                    if (obj != null)
                        providers.Add(obj);
                }
            }
            else
            {
                // Only the first group with a matching name is used, because of the break. A name
                // that matches no group gives an empty array and does not fall back to all
                // providers.
                foreach (GroupElement groupSlot in FileResolverGroupElements)
                {
                    if (groupSlot.Name == groupName)
                    {
                        foreach (ProviderElement pElement in groupSlot.ProviderElements)
                        {
                            // A group entry naming a provider that is absent from
                            // fileResolverProviders looks up null and is silently skipped.
                            FileProvider fp = this._fileResolverProviders[pElement.Name] as FileProvider;
                            if (fp != null)
                                providers.Add(fp);
                        }
                        break;
                    }
                }
            }
            #endregion
            return providers.ToArray();
        }

        /// <summary>
        /// Configuration loader for all Xml File Resolver Providers.
        /// </summary>
        [ConfigurationProperty("fileResolverProviders", IsDefaultCollection=true)]
        public ProviderSettingsCollection FileResolverProviderElements
        {
            // The "as" cast yields null instead of throwing if the stored value has another type.
            get { return base[_fileResolverProvidersName] as ProviderSettingsCollection; }
        }

        /// <summary>
        /// Configuration loader for Xml File Resolver Provider Groups.
        /// </summary>
        [ConfigurationProperty("fileResolverGroups", IsDefaultCollection=true)]
        public GroupElementCollection FileResolverGroupElements
        {
            get { return base[_fileResolverGroupsName] as GroupElementCollection; }
        }

        /// <summary>
        /// Configuration loader for Xml File Resolver Modules.
        /// </summary>
        [ConfigurationProperty("fileResolverModules", IsDefaultCollection=true)]
        public ModuleElementCollection FileResolverModuleElements
        {
            get { return base[_fileResolverModulesName] as ModuleElementCollection; }
        }


        /// <summary>
        /// Gets the providers.
        /// </summary>
        /// <returns></returns>
        public string[] GetXmlBuilderCustomizationProviders()
        {
            // Only the configured names are returned, in configuration order; no provider objects
            // are created here.
            List<string> list = new List<string>();

            foreach (CustomizationProviderElement provider in this.CustomizationProviderElements)
            {
                list.Add(provider.Name);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Xml Form Build Provider configuration loader
        /// </summary>
        [ConfigurationProperty("xmlBuilderCustomizationProviders", IsDefaultCollection=true)]
        public CustomizationProviderElementCollection CustomizationProviderElements
        {
            get { return base[_xmlBuilderCustomizationProvidersName] as CustomizationProviderElementCollection; }
        }

        /// <summary>
        /// Xml Builder debug mode
        /// </summary>
        [ConfigurationProperty("xmlBuilderDebug")]
        public XmlBuilderDebugElement XmlBuilderDebug
        {
            get { return base[_xmlBuilderDebugName] as XmlBuilderDebugElement; }
        }

		/// <summary>
		/// Gets the filter expression default provider.
		/// </summary>
		[ConfigurationProperty("filterExpressionDefaultProvider")]
		public string FilterExpressionDefaultProvider
		{
			get { return (string)base["filterExpressionDefaultProvider"]; }
		}

		/// <summary>
		/// These are the raw provider settings; the instantiated providers are obtained through
		/// FilterExpressionProviderCollection.
		/// </summary>
		[ConfigurationProperty("filterExpressionProviders")]
		public ProviderSettingsCollection FilterExpressionProviders
		{
			get { return (ProviderSettingsCollection)base["filterExpressionProviders"]; }
		}

		public ProviderCollection FilterExpressionProviderCollection
		{
			get
			{
				// Double-checked like the file providers, but it locks on the section instance
				// rather than _lockObject. Each provider only has to derive from ProviderBase.
				if (this._filterExpressionProviders == null)
				{
					lock (this)
					{
						if (this._filterExpressionProviders == null)
						{
							ProviderCollection providerCollection = new ProviderCollection();
							ProvidersHelper.InstantiateProviders(this.FilterExpressionProviders, providerCollection, typeof(ProviderBase));
							this._filterExpressionProviders = providerCollection;
						}
					}
				}
				return this._filterExpressionProviders;
			}
		}

		/// <summary>
		/// Holds Entity Field Type Visibility Settings
		/// </summary>
		[ConfigurationProperty("metaDataFieldTypesVisibility", IsDefaultCollection = true)]
		public FieldTypesVisibilityCollection FieldTypesVisibility
		{
			get { return (FieldTypesVisibilityCollection)base["metaDataFieldTypesVisibility"]; }
		}

		/// <summary>
		/// The MetaClass overloads null-check and then delegate by name. The two-argument overloads
		/// pass a null referenceTo, which makes the ReferenceTo attribute of the rules ignored.
		/// </summary>
		public static bool CheckMetaFieldTypeVisibility(MetaClass metaClass, MetaFieldType type)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");

			return CheckMetaFieldTypeVisibility(metaClass.Name, type, null);
		}

		public static bool CheckMetaFieldTypeVisibility(string metaClassName, MetaFieldType type)
		{
			return CheckMetaFieldTypeVisibility(metaClassName, type, null);
		}

		public static bool CheckMetaFieldTypeVisibility(MetaClass metaClass, MetaFieldType type, MetaClass referenceTo)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			return CheckMetaFieldTypeVisibility(metaClass.Name, type, referenceTo);
		}

		/// <summary>
		/// Checks meta field type visibility based on config file settings.
		/// </summary>
		/// <param name="metaClassName">MetaClass Name.</param>
		/// <param name="type">Type.</param>
		/// <returns></returns>
		public static bool CheckMetaFieldTypeVisibility(string metaClassName, MetaFieldType type, MetaClass referenceTo)
		{
			// A null class name or type throws. A missing section makes every field type visible.
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (type == null)
				throw new ArgumentNullException("type");

			BusinessFoundationConfigurationSection section = BusinessFoundationConfigurationSection.Instance;
			if (section == null)
				return true;

			// Locations and their rules are checked in configuration order, and the first rule
			// that matches decides. A location that matches without a matching rule falls through
			// to later locations. Example: for class "Contact", a location "*" holding a rule with
			// dataType matching the type's data type and visible="false" returns false for that
			// type, while other types reach the final true.
			foreach (FieldTypesVisibilityElement setting in BusinessFoundationConfigurationSection.Instance.FieldTypesVisibility)
			{
				if (WildcardUtil.PatternMatch(metaClassName, setting.MetaClassName))
				{
					foreach (FieldTypeRuleElement item in setting.FieldTypeRules)
					{
						// The type's McDataType is compared through its string form against the
						// rule's dataType pattern, and the type's Name against the rule's name
						// pattern; omitted attributes default to "*".
						McDataType dataType = type.McDataType;
						if (WildcardUtil.PatternMatch(dataType.ToString(), item.DataType) &&
							WildcardUtil.PatternMatch(type.Name, item.Name))
						{
							// With a referenceTo class, a rule whose referenceTo pattern does not
							// match is skipped rather than deciding the result, so a later rule
							// may still apply.
							if (referenceTo == null) // Do not check ReferenceTo
								return item.Visible;
							else if (WildcardUtil.PatternMatch(referenceTo.Name, item.ReferenceTo))
								return item.Visible;
						}

					}
				}
			}
			return true;
		}


		/// <summary>
		/// Returns true if any registered field type with this data type is visible for the class.
		/// Example: if two types share the data type and one is hidden and one visible, the result
		/// is true. With no registered type for the data type the result is false, unlike the
		/// default true of the rule check. Requires DataContext.Current.
		/// </summary>
		public static bool CheckMetaFieldTypeVisibility(MetaClass metaClass, McDataType dataType) 
		{
			foreach (MetaFieldType type in DataContext.Current.MetaModel.RegisteredTypes)
			{
				if (dataType == type.McDataType)
				{
					if (CheckMetaFieldTypeVisibility(metaClass, type))
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same search as the MetaClass form, but by class name, without the null check on the
		/// class.
		/// </summary>
		public static bool CheckMetaFieldTypeVisibility(string metaClassName, McDataType dataType)
		{
			foreach (MetaFieldType type in DataContext.Current.MetaModel.RegisteredTypes)
			{
				if (dataType == type.McDataType)
				{
					if (CheckMetaFieldTypeVisibility(metaClassName, type))
						return true;
				}
			}
			return false;
		}
        /// <summary>
        /// Gets the blob configuration.
        /// </summary>
        /// <value>The blob configuration.</value>
        [ConfigurationProperty("blobConfiguration", IsDefaultCollection=true)]
        public BlobConfigurationElement BlobConfiguration
        {
            get { return this["blobConfiguration"] as BlobConfigurationElement; }
        }
        #endregion



	}

	/// <summary>
	/// One visibility rule inside a location: name, dataType and referenceTo patterns plus the flag
	/// returned on a match; the patterns default to "*" and the flag to true.
	/// </summary>
	public class FieldTypeRuleElement : ConfigurationElement
	{
		public FieldTypeRuleElement()
			: base()
		{
		}

		#region Properties


		/// <summary>
		/// Pattern matched against MetaFieldType.Name.
		/// </summary>
		[ConfigurationProperty("name", IsRequired = true, DefaultValue = "*")]
		public string Name
		{
			get
			{
				return (string)this["name"];
			}
			set
			{
				this["name"] = value;
			}
		}

		/// <summary>
		/// Returned by CheckMetaFieldTypeVisibility as soon as this rule matches.
		/// </summary>
		[ConfigurationProperty("visible", DefaultValue = true)]
		public bool Visible
		{
			get
			{
				return (bool)this["visible"];
			}
			set
			{
				this["visible"] = value;
			}
		}

		/// <summary>
		/// Pattern matched against the string form of the field type's McDataType.
		/// </summary>
		[ConfigurationProperty("dataType", DefaultValue = "*")]
		public string DataType
		{
			get
			{
				return (string)this["dataType"];
			}
			set
			{
				this["dataType"] = value;
			}
		}

		/// <summary>
		/// Only consulted when the caller passes a referenceTo MetaClass, whose Name is matched
		/// against it.
		/// </summary>
		[ConfigurationProperty("referenceTo", DefaultValue = "*")]
		public string ReferenceTo
		{
			get
			{
				return (string)this["referenceTo"];
			}
			set
			{
				this["referenceTo"] = value;
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds the "location" elements of metaDataFieldTypesVisibility, keyed by each element's
	/// MetaClassName pattern.
	/// </summary>
	[ConfigurationCollection(typeof(FieldTypesVisibilityElement), AddItemName = "location")]
	public class FieldTypesVisibilityCollection : ConfigurationElementCollection
	{
		public FieldTypesVisibilityCollection()
		{
		}

		protected override ConfigurationElement CreateNewElement()
		{
			return new FieldTypesVisibilityElement();
		}

		protected override Object GetElementKey(ConfigurationElement element)
		{
			return ((FieldTypesVisibilityElement)element).MetaClassName;
		}


		/// <summary>
		/// The setter removes any element at the index and then inserts the new one at the same
		/// position, so a replacement keeps the collection order.
		/// </summary>
		public FieldTypesVisibilityElement this[int index]
		{
			get
			{
				return (FieldTypesVisibilityElement)BaseGet(index);
			}
			set
			{
				if (BaseGet(index) != null)
				{
					BaseRemoveAt(index);
				}
				BaseAdd(index, value);
			}
		}
	}

}
