using System;
using System.Data;

namespace EPiServer.Business.Commerce.UI.Models.OrderGadget
{
    /// <summary>
    /// The sales figures the order gadget shows: year-to-date gross and net sales per currency (SalesTable), and
    /// the same per month (SalesMonthlyTable).
    /// </summary>
    public class PerfDataSet : DataSet
    {
        public PerfDataSet()
        {
            DataSetName = "PerfDataSet";
            Tables.Add(CreateSalesTable("SalesTable"));
            var monthly = CreateSalesTable("SalesMonthlyTable");
            monthly.Columns.Add("Month", typeof(int));
            Tables.Add(monthly);
        }

        public DataTable SalesTable
        {
            get { return Tables["SalesTable"]; }
        }

        public DataTable SalesMonthlyTable
        {
            get { return Tables["SalesMonthlyTable"]; }
        }

        private static DataTable CreateSalesTable(string name)
        {
            var table = new DataTable(name);
            table.Columns.Add("GrossSales", typeof(decimal));
            table.Columns.Add("NetSales", typeof(decimal));
            table.Columns.Add("BillingCurrency", typeof(string));
            return table;
        }
    }
}
