using System;
using System.Data;

namespace Mediachase.Web.Console.Reporting.DataSources
{
    /// <summary>
    /// The table of the shipping report (pick list): one row for each line item of each shipment,
    /// with the order's addresses and totals.
    /// </summary>
    public class PickListDataSet : DataSet
    {
        public PickListDataSet()
        {
            DataSetName = "PickListDataSet";
            Tables.Add(new ShipmentsDataTable());
        }

        public ShipmentsDataTable Shipments
        {
            get { return (ShipmentsDataTable)Tables["Shipments"]; }
        }

        public class ShipmentsDataTable : DataTable
        {
            public ShipmentsDataTable()
                : base("Shipments")
            {
                Columns.Add("ShipmentId", typeof(int));
                Columns.Add("CustomerName", typeof(string));
                Columns.Add("CatalogEntryId", typeof(string));
                Columns.Add("DisplayName", typeof(string));
                Columns.Add("Quantity", typeof(decimal));
                Columns.Add("ShippingAddress", typeof(string));
                Columns.Add("BillingAddress", typeof(string));
                Columns.Add("OrderTrackingNumber", typeof(string));
                Columns.Add("OrderDate", typeof(string));
                Columns.Add("PlacedPrice", typeof(decimal));
                Columns.Add("ShipmentTotal", typeof(decimal));
                Columns.Add("OverallTotal", typeof(decimal));
            }
        }
    }
}
