/*
 * Loads a filter user control named by the _f query value into the ReportFilter placeholder on
 * every request.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Reporting.WebForms;

namespace Mediachase.Commerce.Manager.Apps.Reporting
    {
    /// <summary>
    /// Summary description for ReportViewer
    /// </summary>
    public partial class ReportViewer : System.Web.UI.UserControl
        {
        protected void Page_Load(object sender, EventArgs e)
            {
            LoadFilter();
            }

        private void LoadFilter()
            {
            string fltValue = Request.QueryString["_f"];
            // Rejecting separators, dots, colons and tildes keeps the value a bare name, so only a
            // control directly inside Filters with an .ascx extension can be loaded; any other
            // value leaves the placeholder as it is.
            if (!String.IsNullOrEmpty(fltValue) && fltValue.IndexOfAny(new char[] { '/', '\\', '.', ':', '~' }) < 0)
                {
                ReportFilter.Controls.Clear();
                Control filterControl = this.LoadControl(String.Format("Filters/{0}.ascx", fltValue));
                ReportFilter.Controls.Add(filterControl);
                }
            }
        }
    }
