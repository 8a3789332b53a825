// Stands in for the report viewer library: a named table of data that a report definition reads.
namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// A data source handed to a report: <see cref="Name"/> is the data set name the report definition expects,
    /// <see cref="Value"/> the data (a DataTable or any enumerable of rows).
    /// </summary>
    public class ReportDataSource
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
