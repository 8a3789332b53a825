using System.Data;

namespace Mediachase.Web.Console.Reporting.DataSources
{
    /// <summary>
    /// The tables of the sales and shipping reports, filled from calretec_reporting_SaleReport and
    /// calretec_reporting_Shipping: one row a period (and currency, and shipping method for shipping).
    /// </summary>
    public class SalesDataSet : DataSet
    {
        public SalesDataSet()
        {
            DataSetName = "SalesDataSet";
            Tables.Add(new SalesReportDataTable());
            Tables.Add(new ShippingReportDataTable());
        }

        public SalesReportDataTable SalesReport
        {
            get { return (SalesReportDataTable)Tables["SalesReport"]; }
        }

        public ShippingReportDataTable ShippingReport
        {
            get { return (ShippingReportDataTable)Tables["ShippingReport"]; }
        }

        public class SalesReportDataTable : DataTable
        {
            public SalesReportDataTable()
                : base("SalesReport")
            {
                Columns.Add("Period", typeof(string));
                Columns.Add("CurrencyCode", typeof(string));
                Columns.Add("NumberOfOrders", typeof(int));
                Columns.Add("SubTotal", typeof(decimal));
                Columns.Add("TaxTotal", typeof(decimal));
                Columns.Add("ShippingTotal", typeof(decimal));
                Columns.Add("HandlingTotal", typeof(decimal));
                Columns.Add("Total", typeof(decimal));
            }
        }

        public class ShippingReportDataTable : DataTable
        {
            public ShippingReportDataTable()
                : base("ShippingReport")
            {
                Columns.Add("Period", typeof(string));
                Columns.Add("ShippingMethodName", typeof(string));
                Columns.Add("CurrencyCode", typeof(string));
                Columns.Add("NumberOfShipments", typeof(int));
                Columns.Add("ShippingTotal", typeof(decimal));
                Columns.Add("ShippingDiscount", typeof(decimal));
                Columns.Add("ShippingTax", typeof(decimal));
            }
        }
    }
}
