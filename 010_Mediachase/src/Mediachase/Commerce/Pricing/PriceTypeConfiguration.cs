/*
 * Builds the table of price types for Commerce Manager: three built-in types plus sale price types
 * taken from catalog options. The table is built on the first read of PriceTypeDefinitions, where
 * duplicate keys or values, reserved keys carrying the wrong number, and other keys reusing a
 * built-in number each raise ConfigurationErrorsException.
 */
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Pricing
{
    /// <summary>
    /// Configuration of price types for use in Commerce Manager. Populated from system wide list of sale price types in CatalogOptions by default.
    /// </summary>
    public class PriceTypeConfiguration
    {
        /// <summary>
        /// Null until PriceTypeDefinitions is first read, which fills it and keeps it.
        /// </summary>
        private IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> _priceTypeDefinitions;
        private readonly IEnumerable<SalePriceTypeDefinition> _configuredPriceTypes;
        /// <summary>
        /// Reserved configuration keys, matched ignoring case, and the built-in type each must map
        /// to; "Customer" maps to UserName and "CustomerPriceGroup" to PriceGroup.
        /// </summary>
        private readonly IDictionary<string, CustomerPricing.PriceType> _priceTypeEnum = new Dictionary<string, CustomerPricing.PriceType>(3, System.StringComparer.OrdinalIgnoreCase) { { "AllCustomers", CustomerPricing.PriceType.AllCustomers }, { "Customer", CustomerPricing.PriceType.UserName }, { "CustomerPriceGroup", CustomerPricing.PriceType.PriceGroup } };

        /// <summary>
        /// Get values from configuration after deserialization using default configuration file name
        /// </summary>
        public PriceTypeConfiguration() : this(ServiceLocator.Current.GetInstance<IOptions<CatalogOptions>>().Value.SalePriceTypes)
        {
        }

        /// <summary>
        /// Get values from configuration after deserialization
        /// </summary>
        /// <param name="configuredPriceTypes">The configured price types.</param>
        public PriceTypeConfiguration(IEnumerable<SalePriceTypeDefinition> configuredPriceTypes)
        {
            // Null becomes an empty sequence, leaving only the three built-in types.
            _configuredPriceTypes = configuredPriceTypes ?? Enumerable.Empty<SalePriceTypeDefinition>();
        }

        public virtual IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> PriceTypeDefinitions
        {
            // Validation runs only on the first read, so configuration errors appear then, not at
            // construction.
            get { return _priceTypeDefinitions ?? (_priceTypeDefinitions = GetAllPriceTypes()); }
        }

        public static PriceTypeConfiguration Instance
        {
            get { return ServiceLocator.Current.GetInstance<PriceTypeConfiguration>(); }
        }

        private void PopulatePriceType(IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> priceTypes, CustomerPricing.PriceType priceTypeValue, string description, string controlUrl)
        {
            // Indexer assignment replaces an existing entry for the same type instead of throwing.
            priceTypes[priceTypeValue] = new PriceTypeDefinition { Description = description, ControlUrl = controlUrl };
        }

        /// <summary>
        /// Populate list of price types using information from system after deserialization from configuration
        /// </summary>
        /// <param name="priceTypes">The dictionary to be populated.</param>
        private void PopulatePriceTypesFromConfig(IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> priceTypes)
        {
            foreach (SalePriceTypeDefinition priceType in _configuredPriceTypes)
            {
                ValidateReservedKeyValue(priceType);
                // The cast is safe to use because the value is either the matching reserved number
                // or not a defined member.
                PopulatePriceType(priceTypes, (CustomerPricing.PriceType)priceType.Value, priceType.Description, priceType.ControlUrl);
            }
        }

        /// <summary>
        /// Verify reserved values/keys
        /// </summary>
        /// <param name="salePriceType"></param>
        private void ValidateReservedKeyValue(SalePriceTypeDefinition salePriceType)
        {
            CustomerPricing.PriceType reservedPriceType;
            // Example: key "customer" with UserName's number passes and replaces the built-in
            // "Customer" entry; with any other number it throws.
            if (_priceTypeEnum.TryGetValue(salePriceType.Key, out reservedPriceType))
            {
                if (salePriceType.Value != (int)reservedPriceType)
                {
                    throw new ConfigurationErrorsException(string.Format("Reserved key ({0}) with mismatched value (is {1}, should be {2}) for sale price type in calretec.catalog.config.", salePriceType.Key, salePriceType.Value, (int)reservedPriceType));
                }
            }
            else if (System.Enum.IsDefined(typeof(CustomerPricing.PriceType), salePriceType.Value))
            {
                // A key such as "Wholesale" may not reuse a number that is already an enum member.
                throw new ConfigurationErrorsException(string.Format("Reserved value used for sale price type in calretec.catalog.config. Key is \"{0}\".", salePriceType.Key));
            }
        }

        /// <summary>
        /// Distinct drops each entry whose key or value matches an earlier one, so a shorter count
        /// means a duplicate.
        /// </summary>
        private void ValidateConfiguredPriceTypes()
        {
            // Validate that there are no duplicate keys/values in config file
            if (_configuredPriceTypes.Distinct(new PriceTypeComparer()).Count() !=
                _configuredPriceTypes.Count())
            {
                throw new ConfigurationErrorsException("Duplicate key or value for sale price type in calretec.catalog.config.");
            }
        }

        private class PriceTypeComparer : IEqualityComparer<SalePriceTypeDefinition>
        {
            public bool Equals(SalePriceTypeDefinition x, SalePriceTypeDefinition y)
            {
                if (x == null && y == null) return true;
                else if (x == null || y == null) return false;
                // Definitions count as equal when either the keys match ignoring case or the
                // values match.
                if (x.Key.Equals(y.Key, System.StringComparison.OrdinalIgnoreCase)) return true;
                if (x.Value == y.Value) return true;
                return false;
            }

            public int GetHashCode(SalePriceTypeDefinition obj)
            {
                // A constant hash forces Distinct to call Equals on every pair; a hash from either
                // field alone would miss duplicates of the other field.
                return 0;
            }
        }

        /// <summary>
        /// Read data from system properties populated from configuration and return a dictionary. Undefined values will be discarded.
        /// </summary>
        /// <returns></returns>
        private IDictionary<CustomerPricing.PriceType, PriceTypeDefinition> GetAllPriceTypes()
        {
            ValidateConfiguredPriceTypes();
            // Sorted by the enum's number, so built-in and configured types come out in numeric
            // order.
            var priceTypes = new SortedDictionary<CustomerPricing.PriceType, PriceTypeDefinition>();
            // Populate standard values
            PopulatePriceType(priceTypes, CustomerPricing.PriceType.AllCustomers, "All Customers", null);
            PopulatePriceType(priceTypes, CustomerPricing.PriceType.UserName, "Customer", null);
            PopulatePriceType(priceTypes, CustomerPricing.PriceType.PriceGroup, "Customer Price Group", @"~/Apps/Catalog/Modules/CustomerGroups.ascx");
            // Populate types from configuration
            PopulatePriceTypesFromConfig(priceTypes);
            return priceTypes;
        }
    }

    public class PriceTypeDefinition
    {
        public string Description { get; set; }
        public string ControlUrl { get; set; }
    }
}
