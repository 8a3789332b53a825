using System.Data;

namespace Mediachase.Web.Console.Reporting.DataSources
{
    /// <summary>
    /// The tables of the customer reports: orders a customer placed in each period
    /// (calretec_reporting_CustomerNumOrders; its CustomerId column comes as the database gives it) and accounts opened in each period (calretec_reporting_NewAccounts).
    /// </summary>
    public class CustomersDataSet : DataSet
    {
        public CustomersDataSet()
        {
            DataSetName = "CustomersDataSet";
            Tables.Add(new CustomerNumOrdersReportDataTable());
            Tables.Add(new NewAccountsReportDataTable());
        }

        public CustomerNumOrdersReportDataTable CustomerNumOrdersReport
        {
            get { return (CustomerNumOrdersReportDataTable)Tables["CustomerNumOrdersReport"]; }
        }

        public NewAccountsReportDataTable NewAccountsReport
        {
            get { return (NewAccountsReportDataTable)Tables["NewAccountsReport"]; }
        }

        public class CustomerNumOrdersReportDataTable : DataTable
        {
            public CustomerNumOrdersReportDataTable()
                : base("CustomerNumOrdersReport")
            {
                Columns.Add("Period", typeof(string));
                Columns.Add("CustomerName", typeof(string));
                Columns.Add("NumberOfOrders", typeof(int));
            }
        }

        public class NewAccountsReportDataTable : DataTable
        {
            public NewAccountsReportDataTable()
                : base("NewAccountsReport")
            {
                Columns.Add("Period", typeof(string));
                Columns.Add("NewAccounts", typeof(int));
            }
        }
    }
}
