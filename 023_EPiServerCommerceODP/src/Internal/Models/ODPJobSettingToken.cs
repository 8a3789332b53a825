/*
 * Persists, in the dynamic data store under an Identity key, the time each of the order, customer
 * and product exports last ran. Each time may be null.
 */
using EPiServer.Data;
using EPiServer.Data.Dynamic;
using System;

namespace EPiServer.Commerce.ODP.Internal.Models
{
    internal class ODPJobSettingToken : IDynamicData
    {
        public Identity Id { get; set; }

        public DateTime? LastRunExportOrder { get; set; }

        public DateTime? LastRunExportCustomer { get; set; }

        public DateTime? LastRunExportProduct { get; set; }
    }
}
