// Stands in for the report viewer library: the web control that shows a local report. The report definitions
// (.rdlc) are not read; the control renders each data source as a plain HTML table, one row per data row.
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Microsoft.Reporting.WebForms
{
    public delegate void BookmarkNavigationEventHandler(object sender, BookmarkNavigationEventArgs e);

    /// <summary>Raised when a bookmark (a link on a report row) is followed; setting Cancel stops the viewer's own navigation.</summary>
    public class BookmarkNavigationEventArgs : CancelEventArgs
    {
        public BookmarkNavigationEventArgs(string bookmarkId)
        {
            BookmarkId = bookmarkId;
        }

        public string BookmarkId { get; private set; }
    }

    /// <summary>
    /// Shows the report of <see cref="LocalReport"/>.
    /// </summary>
    public class ReportViewer : WebControl, IPostBackEventHandler
    {
        private readonly LocalReport _localReport = new LocalReport();

        public LocalReport LocalReport
        {
            get { return _localReport; }
        }

        public event BookmarkNavigationEventHandler BookmarkNavigation;

        /// <summary>A post back with the argument "bookmark:ID" follows the bookmark ID.</summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            if (eventArgument != null && eventArgument.StartsWith("bookmark:") && BookmarkNavigation != null)
                BookmarkNavigation(this, new BookmarkNavigationEventArgs(eventArgument.Substring("bookmark:".Length)));
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (ReportDataSource source in LocalReport.DataSources)
            {
                var table = source.Value as DataTable;
                writer.Write("<table class=\"report\" data-source=\"{0}\">", HttpUtility.HtmlAttributeEncode(source.Name));
                if (table != null)
                {
                    writer.Write("<tr>");
                    foreach (DataColumn column in table.Columns)
                        writer.Write("<th>{0}</th>", HttpUtility.HtmlEncode(column.ColumnName));
                    writer.Write("</tr>");
                    foreach (DataRow row in table.Rows)
                    {
                        writer.Write("<tr>");
                        foreach (var value in row.ItemArray)
                            writer.Write("<td>{0}</td>", HttpUtility.HtmlEncode(value));
                        writer.Write("</tr>");
                    }
                }
                else if (source.Value is IEnumerable rows)
                {
                    foreach (var value in rows)
                        writer.Write("<tr><td>{0}</td></tr>", HttpUtility.HtmlEncode(value));
                }
                writer.Write("</table>");
            }
        }
    }
}
