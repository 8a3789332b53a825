/*
 * Points the embedded report viewer at the report path given in the _r query value, but only when
 * that path resolves inside the application's root folder.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;

namespace Mediachase.Commerce.Manager.Apps.Reporting
    {
    /// <summary>
    /// Summary description for ReportViewerContent
    /// </summary>
    public partial class ReportViewerContent : System.Web.UI.UserControl
        {
        protected void Page_Load(object sender, EventArgs e)
            {
            BindReport();
            }

        private void BindReport()
            {
            string path = Request.QueryString["_r"];
            if (!String.IsNullOrEmpty(path) && IsInsideApplication(path))
                {
                MyReportViewer.LocalReport.ReportPath = path;
                }
            }

        private static bool IsInsideApplication(string path)
            {
            string root = Path.GetFullPath(HttpRuntime.AppDomainAppPath);
            // The trailing separator stops a sibling folder that shares the prefix from passing:
            // with root C:\app\, a path resolving to C:\app2\x.rdlc fails the prefix test.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                {
                root += Path.DirectorySeparatorChar;
                }
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
