/*
 * Exports tax data to a CSV file from an order manager tab and lists the exported files. Clicking
 * export hands DoExport to the progress control; DoExport clears and recreates the export folder,
 * writes a timestamped file through TaxImportExport, and reports progress 100. The completion
 * handler uses that 100 to rebind the file list and refresh its update panel. Export errors go to
 * the progress control as messages instead of being thrown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Ibn;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using System.Text;
using System.Threading;
using Mediachase.Web.Console.Common;
using System.IO;
using Mediachase.Web.Console.Interfaces;
using Mediachase.Commerce.Orders.ImportExport;

namespace Mediachase.Commerce.Manager.Order.Tabs
{
    public partial class TaxExportTab : Mediachase.Web.Console.BaseClasses.OrderBaseUserControl
    {
        /// <summary>
        /// DoExport is handed to the progress control as a ThreadStart, so it maps paths through
        /// the context captured when this control is created, not through HttpContext.Current.
        /// </summary>
        private HttpContext _CurrentHttpContext = System.Web.HttpContext.Current;
        protected const string _TaxExportFolder = "taxexport";

        /// <summary>
        /// The file list and the export both use the same taxexport folder path.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // Connect Progress Control
            ProgressControl1.ProgressCompleted += new Mediachase.Commerce.Manager.Apps.Core.Controls.ProgressCompletedHandler(ProgressControl1_ProgressCompleted);

            // Set Export Dir
            FilesControl.Folder = ManagementHelper.GetImportExportFolderPath(_TaxExportFolder);

            base.OnInit(e);
        }

        private void ProgressControl1_ProgressCompleted(object data)
        {
            // Rebind values depending on the results
            if (data != null)
            {
                int result = 0;
                // If the data does not parse, result stays 0, so only a value of exactly 100, as
                // sent by a successful DoExport, refreshes the list.
                Int32.TryParse(data.ToString(), out result);
                if (result == 100)
                {
                    FilesControl.DataBind();
                    FilesPanel.Update();
                }
            }
        }


        protected void btnExport_Click(object sender, EventArgs e)
        {
            ProgressControl1.StartOperation(new System.Threading.ThreadStart(DoExport));
        }


        private void DoExport()
        {
            try
            {
                string tempPath = _CurrentHttpContext.Server.MapPath(ManagementHelper.GetImportExportFolderPath(_TaxExportFolder));

                // Recreate local temp dir
                if (Directory.Exists(tempPath))
                {
                    // The recursive delete removes every earlier export, so after each run the
                    // folder holds only the new file.
                    Directory.Delete(tempPath, true);
                }

                DirectoryInfo tempDir = Directory.CreateDirectory(tempPath);
                // Construct full export file path
                StringBuilder fileName = new StringBuilder(tempDir.FullName);
                // The name combines AppId with the current time to the second, in the form
                // yyyyMMdd-HHmmss.
                fileName.AppendFormat(string.Format("TaxExport_{0}_{1:yyyyMMdd-HHmmss}.csv", AppId, DateTime.Now));

                TaxImportExport exporter = new TaxImportExport();

                // Export Taxes
                exporter.Export(fileName.ToString());

                // Adding finish message, which also triggers Progress Complete Event
                ProgressControl1.AddProgressMessageText(string.Format("{0} : Finished.", DateTime.Now), 100);
            }
            catch (Exception ex)
            {
                // The -1 sets this failure apart from the 100 that triggers a rebind.
                ProgressControl1.AddProgressMessageText(ex.Message, true, -1);
            }
        }
    }
}
