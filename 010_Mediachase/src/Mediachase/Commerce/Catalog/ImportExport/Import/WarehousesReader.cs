/*
 * Imports Warehouse elements streamed from the import context and saves each through the warehouse
 * repository, matching stored warehouses by code. The work runs in two passes: the first builds
 * every Warehouse from XML and settles its location flags, and the second loads the stored
 * warehouses once and carries identity and creation data over before each save. Created, Modified,
 * CreatorId and ModifierId start as now and the current user. For a warehouse that already exists,
 * the creation pair is then replaced with the stored values, so only the modification data
 * changes.
 */
using EPiServer.Security;
using Mediachase.Commerce.Inventory;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Catalog.ImportExport.Import
{
    internal class WarehousesReader
    {
        private readonly IWarehouseRepository _warehouseRepository;
        private readonly CatalogImportContext _context;
        private readonly IPrincipalAccessor _principalAccessor;

        public WarehousesReader(CatalogImportContext context, IWarehouseRepository warehouseRepository, IPrincipalAccessor principalAccessor)
        {
            _warehouseRepository = warehouseRepository;
            _principalAccessor = principalAccessor;
            _context = context;
        }

        public void Read()
        {
            var warehouses = new List<Warehouse>();
            // When the current principal has no identity, the audit user name is empty.
            var userName = _principalAccessor.Principal.Identity != null ? _principalAccessor.Principal.Identity.Name : string.Empty;

            foreach (var xWarehouse in _context.StreamElements("Warehouse"))
            {
                var wc = new WarehouseContactInformation
                {
                    FirstName = xWarehouse.Get("FirstName"),
                    LastName = xWarehouse.Get("LastName"),
                    Organization = xWarehouse.Get("Organization"),
                    Line1 = xWarehouse.Get("Line1"),
                    Line2 = xWarehouse.Get("Line2"),
                    City = xWarehouse.Get("City"),
                    State = xWarehouse.Get("State"),
                    CountryCode = xWarehouse.Get("CountryCode"),
                    CountryName = xWarehouse.Get("CountryName"),
                    PostalCode = xWarehouse.Get("PostalCode"),
                    RegionCode = xWarehouse.Get("RegionCode"),
                    RegionName = xWarehouse.Get("RegionName"),
                    DaytimePhoneNumber = xWarehouse.Get("DaytimePhoneNumber"),
                    EveningPhoneNumber = xWarehouse.Get("EveningPhoneNumber"),
                    FaxNumber = xWarehouse.Get("FaxNumber"),
                    Email = xWarehouse.Get("Email"),
                };

                var warehouse = new Warehouse
                {
                    Created = System.DateTime.UtcNow,
                    Modified = System.DateTime.UtcNow,
                    CreatorId = userName,
                    ModifierId = userName,
                    ContactInformation = wc,
                    Name = xWarehouse.GetStringOrEmpty("Name"),
                    IsActive = xWarehouse.GetBoolOrDefault("IsActive"),
                    IsPrimary = xWarehouse.GetBoolOrDefault("IsPrimary"),
                    SortOrder = xWarehouse.GetIntOrDefault("SortOrder"),
                    Code = xWarehouse.Get("Code"),
                    IsFulfillmentCenter = xWarehouse.GetBoolOrDefault("IsFulfillmentCenter"),
                    IsPickupLocation = xWarehouse.GetBoolOrDefault("IsPickupLocation"),
                    IsDeliveryLocation = xWarehouse.GetBoolOrDefault("IsDeliveryLocation"),
                };

                // If any of the three location flag elements is present, all three are taken from
                // the XML, with missing ones read through GetBoolOrDefault; the defaults below
                // apply only when all three are absent.
                var hasLocationFlags = xWarehouse.Element("IsFulfillmentCenter") != null
                || xWarehouse.Element("IsPickupLocation") != null
                || xWarehouse.Element("IsDeliveryLocation") != null;

                var existingWarehouse = _warehouseRepository.Get(warehouse.Code);

                if (existingWarehouse == null)
                {
                    // A new warehouse with no flag elements in the XML becomes a fulfillment
                    // center only.
                    if (!hasLocationFlags)
                    {
                        warehouse.IsFulfillmentCenter = true;
                        warehouse.IsPickupLocation = false;
                        warehouse.IsDeliveryLocation = false;
                    }
                }
                else
                {
                    // An existing warehouse with no flag elements in the XML keeps its stored
                    // flags instead of being reset.
                    if (!hasLocationFlags)
                    {
                        warehouse.IsFulfillmentCenter = existingWarehouse.IsFulfillmentCenter;
                        warehouse.IsPickupLocation = existingWarehouse.IsPickupLocation;
                        warehouse.IsDeliveryLocation = existingWarehouse.IsDeliveryLocation;
                    }
                }

                warehouses.Add(warehouse);
            }

            // Stored warehouses are keyed by a CatalogKey built from each code, so matching
            // follows CatalogKey equality. ToDictionary throws if two stored warehouses produce
            // equal keys.
            var existingWarehouses = _warehouseRepository.List().ToDictionary<IWarehouse, CatalogKey, IWarehouse>(w => new CatalogKey(w.Code), w => w);

            foreach (var warehouse in warehouses)
            {
                // Copying WarehouseId ties the saved object to the stored warehouse. Copying
                // Created and CreatorId keeps the original creation data.
                if (existingWarehouses.TryGetValue(new CatalogKey(warehouse.Code), out var existingWarehouse))
                {
                    warehouse.WarehouseId = existingWarehouse.WarehouseId;
                    warehouse.Created = existingWarehouse.Created;
                    warehouse.CreatorId = existingWarehouse.CreatorId;
                }

                // Warehouses are saved one at a time, in the order their elements appeared.
                _warehouseRepository.Save(warehouse);
            }
        }
    }
}
