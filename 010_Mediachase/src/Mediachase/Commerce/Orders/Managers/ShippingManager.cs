using System;
using System.Data;
using System.Linq;
using EPiServer.ServiceLocation;
using System.Globalization;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Search;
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
        private static readonly string[] HandoffShippingMethodNames = { "In Store Pickup", "Store Delivery" };
        private const int MaxAddressNameLength = 64;
        private static Injected<OrderOptions> _orderOptions;
        private static Injected<IWarehouseRepository> _warehouseRepository;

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

        /// <summary>
        /// Tells whether a shipping method hands the goods off at a warehouse ("In Store Pickup" or
        /// "Store Delivery") instead of shipping them to an address.
        /// </summary>
        /// <param name="shippingMethodName">The shipping method name.</param>
        public static bool IsHandoffShippingMethod(string shippingMethodName)
        {
            return HandoffShippingMethodNames.Any(x => string.Equals(x, shippingMethodName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Tells whether an order address is the address of a pickup warehouse.
        /// </summary>
        /// <param name="address">The order address.</param>
        public static bool AddressIsHandoffLocation(OrderAddress address)
        {
            return address != null && AddressIsHandoffLocation(address.Name);
        }

        /// <summary>
        /// Tells whether a customer address is the address of a pickup warehouse.
        /// </summary>
        /// <param name="address">The customer address.</param>
        public static bool AddressIsHandoffLocation(CustomerAddress address)
        {
            return address != null && AddressIsHandoffLocation(address.Name);
        }

        /// <summary>
        /// Tells whether an address name is the name of a pickup warehouse.
        /// </summary>
        /// <param name="addressName">The address name.</param>
        public static bool AddressIsHandoffLocation(string addressName)
        {
            return GetHandoffLocationFromAddressName(addressName) != null;
        }

        /// <summary>
        /// Gets the active pickup warehouse whose address has the name, or null. A warehouse address on an
        /// order is named after the warehouse, cut to 64 characters.
        /// </summary>
        /// <param name="addressName">The address name.</param>
        public static IWarehouse GetHandoffLocationFromAddressName(string addressName)
        {
            if (string.IsNullOrEmpty(addressName))
            {
                return null;
            }

            return _warehouseRepository.Service.List().FirstOrDefault(w => w.IsActive && w.IsPickupLocation && w.Name != null
                && string.Equals(w.Name.Length > MaxAddressNameLength ? w.Name.Substring(0, MaxAddressNameLength) : w.Name, addressName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Finds the shipments that match the parameters, in the page the options give, and counts all that
        /// match. The where clause and the order are SQL on the columns of the shipments.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <param name="options">The options.</param>
        /// <param name="totalRecords">The number of all matching shipments.</param>
        /// <returns>A table of the ShipmentId and OrderGroupId of each shipment in the page.</returns>
        public static DataTable GetShipments(OrderSearchParameters parameters, OrderSearchOptions options, out int totalRecords)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }

            var filter = string.IsNullOrWhiteSpace(parameters.SqlWhereClause) ? "1 = 1" : parameters.SqlWhereClause;
            var orderBy = string.IsNullOrWhiteSpace(parameters.OrderByClause) ? "ShipmentId" : parameters.OrderByClause;

            var command = OrderDataHelper.CreateTranDataCommand();
            command.CommandType = CommandType.Text;
            command.CommandText = "select count(*) from Shipment where " + filter + "; " +
                "select ShipmentId, OrderGroupId from Shipment where " + filter + " order by " + orderBy + " offset @StartingRecord rows fetch next @RecordsToRetrieve rows only";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("StartingRecord", Math.Max(options.StartingRecord, 0), DataParameterType.Int));
            command.Parameters.Add(new DataParameter("RecordsToRetrieve", Math.Max(options.RecordsToRetrieve, 0), DataParameterType.Int));
            command.DataSet = new DataSet();
            command.TableMapping = DataHelper.MapTables("Total", "Shipment");

            var tables = DataService.LoadDataSet(command).DataSet.Tables;
            totalRecords = Convert.ToInt32(tables["Total"].Rows[0][0], CultureInfo.InvariantCulture);
            return tables["Shipment"];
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
