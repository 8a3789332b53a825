using System.Data;

namespace Mediachase.Web.Console.Reporting.DataSources
{
    /// <summary>
    /// The table of the best sellers report, filled from calretec_reporting_ProductBestSellers: one row a
    /// period, entry code and currency.
    /// </summary>
    public class ProductDataSet : DataSet
    {
        public ProductDataSet()
        {
            DataSetName = "ProductDataSet";
            Tables.Add(new BestSellersReportDataTable());
        }

        public BestSellersReportDataTable BestSellersReport
        {
            get { return (BestSellersReportDataTable)Tables["BestSellersReport"]; }
        }

        public class BestSellersReportDataTable : DataTable
        {
            public BestSellersReportDataTable()
                : base("BestSellersReport")
            {
                Columns.Add("Period", typeof(string));
                Columns.Add("Code", typeof(string));
                Columns.Add("ProductName", typeof(string));
                Columns.Add("CurrencyCode", typeof(string));
                Columns.Add("Quantity", typeof(decimal));
                Columns.Add("Total", typeof(decimal));
                Columns.Add("NumberOfOrders", typeof(int));
            }
        }
    }
}
