// Stands in for the report viewer library: a report processed on the web server from a local report definition.
using System.Collections.ObjectModel;

namespace Microsoft.Reporting.WebForms
{
    /// <summary>
    /// The report definition file and the data sources it is filled from.
    /// </summary>
    public class LocalReport
    {
        private readonly ReportDataSourceCollection _dataSources = new ReportDataSourceCollection();

        public string ReportPath { get; set; }

        public ReportDataSourceCollection DataSources
        {
            get { return _dataSources; }
        }
    }

    /// <summary>The data sources of a report.</summary>
    public class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }
}
