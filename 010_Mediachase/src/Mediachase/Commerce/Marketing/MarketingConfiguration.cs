using System;
using System.Configuration;

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Declares how to access to MarketingConfiguration elements in web.config
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class MarketingConnection : ConfigurationElement
    {
        /// <summary>
        /// Gets or sets the connection string name.
        /// </summary>
        /// <value>
        /// The connection string name.
        /// </value>
        [ConfigurationProperty("connectionStringName", IsRequired = true)]
        public string ConnectionStringName
        {
            get
            {
                // The attribute is read only while the field is null or empty; assigning null or
                // an empty string through the setter brings back the configured value.
                if (string.IsNullOrEmpty(_ConnectionStringName))
                    _ConnectionStringName = (string)this["connectionStringName"];

                return _ConnectionStringName;
            }
            set
            {
                _ConnectionStringName = value;
            }
        }

        /// <summary>
        /// The _ connectionstring name
        /// </summary>
        private string _ConnectionStringName;

        /// <summary>
        /// Gets the app database.
        /// </summary>
        /// <value>
        /// The connection string of the application database.
        /// </value>
        public string AppDatabase
        {
            // The name must exist under connectionStrings; the indexer returns null for an unknown
            // name and this line then throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings[ConnectionStringName].ConnectionString; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly()
        {
            // Always reports the element as writable, never read-only.
            return false;
        }
    }

    /// <summary>
    /// Declares how to access to RoleCollection elements in web.config
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class RoleCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets the <see cref="RoleDefinition"/> at the specified index.
        /// </summary>
        public RoleDefinition this[int index]
        {
            get { return BaseGet(index) as RoleDefinition; }
            set
            {
                // The element already at this index is removed before inserting, so assignment
                // replaces it rather than shifting later entries.
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);

                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// When overridden in a derived class, creates a new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </summary>
        /// <returns>
        /// A new <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new RoleDefinition();
        }

        /// <summary>
        /// Gets the element key for a specified configuration element when overridden in a derived class.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Configuration.ConfigurationElement"/> to return the key for.</param>
        /// <returns>
        /// An <see cref="T:System.Object"/> that acts as the key for the specified <see cref="T:System.Configuration.ConfigurationElement"/>.
        /// </returns>
        protected override Object GetElementKey(ConfigurationElement element)
        {
            // Roles are keyed by name, so two entries with the same name map to the same key.
            return ((RoleDefinition)element).Name;
        }
    }

    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class RoleDefinition : ConfigurationElement
    {
        [ConfigurationProperty("name", IsRequired = true)]
        public String Name
        {
            get { return (String)this["name"]; }
        }

        [ConfigurationProperty("value", IsRequired = true)]
        public String Value
        {
            get { return (String)this["value"]; }
        }
    }

    /// <summary>
    /// Declares how to access to MappedTypes elements in web.config
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class MappedTypes : ConfigurationElement
    {
        /// <summary>
        /// Required, and its own name attribute defaults to the same type name as
        /// PromotionEntryPopulateFunctionType.
        /// </summary>
        [ConfigurationProperty("ExpressionValidatorType", IsRequired = true)]
        public ExpressionValidatorType ExpressionValidatorType => (ExpressionValidatorType)this["ExpressionValidatorType"];

        [ConfigurationProperty("PromotionEntryPopulateFunctionType", IsRequired = false)]
        public PromotionEntryPopulateFunctionType PromotionEntryPopulateFunctionType
        {
            get
            {
                // When the optional element is absent, a new element is returned instead, and its
                // name then comes from its default, so callers never get null.
                var type = (PromotionEntryPopulateFunctionType)this["PromotionEntryPopulateFunctionType"];
                return type ?? new PromotionEntryPopulateFunctionType();
            }
        }
    }

    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class ExpressionValidatorType : ConfigurationElement
    {
        private const string DefaultExpressionValidatorValue = "Mediachase.Commerce.Marketing.Validators.PromotionEntryPopulate,Mediachase.Commerce.Marketing.Validators";

        [ConfigurationProperty("name", IsRequired = true, DefaultValue = DefaultExpressionValidatorValue)]
        public string Name
        {
            get { return (string)this["name"]; }
        }
    }


    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class PromotionEntryPopulateFunctionType : ConfigurationElement
    {
        private const string DefaultPromotionEntryPopulateFunctionValue = "Mediachase.Commerce.Marketing.Validators.PromotionEntryPopulate,Mediachase.Commerce.Marketing.Validators";

        [ConfigurationProperty("name", IsRequired = true, DefaultValue = DefaultPromotionEntryPopulateFunctionValue)]
        public string Name
        {
            // The fallback keeps the default name even if the indexer yields null.
            get { return (string)(this["name"] ?? DefaultPromotionEntryPopulateFunctionValue); }
        }
    }
}
