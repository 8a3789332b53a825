using System;
using System.Data;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Reads and saves the shipping methods, with their options, countries, regions, payment restrictions and
    /// markets, and the shipping packages.
    /// </summary>
    public static class ShippingManager
    {
        private static readonly string[] ShippingMethodTables = { "ShippingOption", "ShippingMethod", "ShippingCountry", "ShippingRegion", "ShippingPaymentRestriction", "MarketShippingMethods" };
        private static readonly string[] PackageTables = { "Package" };
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets the active shipping methods of the language.
        /// </summary>
        /// <param name="languageId">The language id.</param>
        public static ShippingMethodDto GetShippingMethods(string languageId)
        {
            return GetShippingMethods(languageId, false);
        }

        /// <summary>
        /// Gets the shipping methods of the language, or of all languages when it is null.
        /// </summary>
        /// <param name="languageId">The language id, or null.</param>
        /// <param name="returnInactive">if set to <c>true</c> inactive methods are returned too.</param>
        public static ShippingMethodDto GetShippingMethods(string languageId, bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey("shipping-methods", "language", languageId ?? string.Empty, returnInactive.ToString()), "[calretec_ShippingMethod_Language]", ShippingMethodTables,
                new DataParameter("LanguageId", (object)languageId ?? DBNull.Value, DataParameterType.NVarChar, 10),
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        /// <summary>
        /// Gets the shipping methods of the market.
        /// </summary>
        /// <param name="marketId">The market id.</param>
        /// <param name="returnInactive">if set to <c>true</c> inactive methods are returned too.</param>
        public static ShippingMethodDto GetShippingMethodsByMarket(string marketId, bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey("shipping-methods", "market", marketId, returnInactive.ToString()), "[calretec_ShippingMethod_Market]", ShippingMethodTables,
                new DataParameter("MarketId", marketId, DataParameterType.NVarChar, 8),
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        /// <summary>
        /// Gets the shipping method with the id if it is active.
        /// </summary>
        /// <param name="shippingMethodId">The shipping method id.</param>
        public static ShippingMethodDto GetShippingMethod(Guid shippingMethodId)
        {
            return GetShippingMethod(shippingMethodId, false);
        }

        /// <summary>
        /// Gets the shipping method with the id.
        /// </summary>
        /// <param name="shippingMethodId">The shipping method id.</param>
        /// <param name="returnInactive">if set to <c>true</c> an inactive method is returned too.</param>
        public static ShippingMethodDto GetShippingMethod(Guid shippingMethodId, bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey("shipping-methods", "id", shippingMethodId.ToString(), returnInactive.ToString()), "[calretec_ShippingMethod_ShippingMethodId]", ShippingMethodTables,
                new DataParameter("ShippingMethodId", shippingMethodId, DataParameterType.UniqueIdentifier),
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        /// <summary>
        /// Gets the rate cases of a shipping method that apply at an address for a total, such as a weight.
        /// </summary>
        public static DataTable GetShippingMethodCases(Guid shippingMethodId, string countryCode, string stateProvinceCode, string zipPostalCode, string district, string county, string city, decimal total)
        {
            var command = OrderDataHelper.CreateConfigDataCommand();
            command.CommandText = "[calretec_ShippingMethod_GetCases]";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("ShippingMethodId", shippingMethodId, DataParameterType.UniqueIdentifier));
            command.Parameters.Add(new DataParameter("CountryCode", (object)countryCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
            command.Parameters.Add(new DataParameter("StateProvinceCode", (object)stateProvinceCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
            command.Parameters.Add(new DataParameter("ZipPostalCode", (object)zipPostalCode ?? DBNull.Value, DataParameterType.NVarChar, 50));
            command.Parameters.Add(new DataParameter("District", (object)district ?? DBNull.Value, DataParameterType.NVarChar, 50));
            command.Parameters.Add(new DataParameter("County", (object)county ?? DBNull.Value, DataParameterType.NVarChar, 50));
            command.Parameters.Add(new DataParameter("City", (object)city ?? DBNull.Value, DataParameterType.NVarChar, 50));
            command.Parameters.Add(new DataParameter("Total", total, DataParameterType.Money));
            return DataService.LoadTable(command);
        }

        /// <summary>
        /// Saves the added, changed and deleted rows of the shipping methods, and clears the cached ones.
        /// </summary>
        /// <param name="dto">The shipping methods.</param>
        public static void SaveShipping(ShippingMethodDto dto)
        {
            Save(dto, ShippingMethodTables);
        }

        /// <summary>
        /// Gets the shipping packages.
        /// </summary>
        public static ShippingMethodDto GetShippingPackages()
        {
            return Load(OrderCache.CreateCacheKey("shipping-packages"), "[calretec_ShippingPackage]", PackageTables);
        }

        /// <summary>
        /// Gets the shipping package with the id.
        /// </summary>
        /// <param name="packageId">The package id.</param>
        public static ShippingMethodDto GetShippingPackage(int packageId)
        {
            return Load(OrderCache.CreateCacheKey("shipping-packages", packageId.ToString()), "[calretec_ShippingPackage_PackageId]", PackageTables,
                new DataParameter("PackageId", packageId, DataParameterType.Int));
        }

        /// <summary>
        /// Gets the id of the shipping package with the name, or 0 when there is none.
        /// </summary>
        /// <param name="name">The package name.</param>
        public static int GetShippingPackageIdByName(string name)
        {
            var row = GetShippingPackages().Package.Rows.Cast<DataRow>().FirstOrDefault(r => string.Equals(r["Name"] as string, name, StringComparison.OrdinalIgnoreCase));
            return row == null ? 0 : (int)row["PackageId"];
        }

        /// <summary>
        /// Saves the added, changed and deleted shipping packages, and clears the cached ones.
        /// </summary>
        /// <param name="dto">The packages.</param>
        public static void SavePackage(ShippingMethodDto dto)
        {
            Save(dto, PackageTables);
        }

        private static void Save(ShippingMethodDto dto, string[] tables)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(OrderDataHelper.CreateConfigDataCommand(), dto, tables);
                scope.Complete();
            }
            OrderCache.Clear();
        }

        private static ShippingMethodDto Load(string cacheKey, string procedure, string[] tables, params DataParameter[] parameters)
        {
            return OrderCache.ReadThrough(cacheKey, null, _orderOptions.Service.Cache.ShippingCacheExpiration, delegate
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = procedure;
                command.Parameters = new DataParameters();
                foreach (var parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                command.DataSet = new ShippingMethodDto();
                command.TableMapping = DataHelper.MapTables(tables);
                return (ShippingMethodDto)DataService.LoadDataSet(command).DataSet;
            });
        }
    }
}
