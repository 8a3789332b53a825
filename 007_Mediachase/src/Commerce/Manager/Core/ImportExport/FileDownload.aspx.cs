/*
 * Sends the file named by the URL-decoded "file" query value as an attachment, but only when its
 * full path starts with the mapped import/export folder. Otherwise nothing is sent and the page
 * renders as usual.
 */
using System;
using System.IO;
using System.Web;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Core.ImportExport
{
    public partial class FileDownload : System.Web.UI.Page
    {
        public string FileName
        {
            get
            {
                object qs = Request.QueryString["file"];
                if (qs == null)
                    return string.Empty;

                // A missing value yields an empty name, which the folder check rejects because
                // Path.GetFullPath throws on empty input.
                return Server.UrlDecode(qs.ToString());
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (IsFileExistingInAppDataFolder(FileName))
            {
                var context = HttpContext.Current;
                // Only the bare file name goes into the header, so the server path is not exposed.
                context.Response.AddHeader("content-disposition", string.Format("attachment; filename={0}", Path.GetFileName(FileName)));
                context.Response.ContentType = "application/octet-stream";
                context.Response.TransmitFile(FileName);
                context.Response.Flush();
                // Ends the response so no page markup follows the file bytes.
                context.Response.End();
            }
        }

        /// <summary>
        /// Determines whether file is existing in app data folder and if so returns true.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        /// 	<c>true</c> if [is file existing in app data folder] [the specified file name]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFileExistingInAppDataFolder(string fileName)
        {
            string appData = HttpContext.Current.Server.MapPath(ManagementHelper.GetImportExportFolderPath(""));

            // Both paths get the same treatment, with "..\" removed and backslashes turned into
            // slashes, so the prefix test compares like with like.
            appData = appData.Replace("..\\", string.Empty).Replace("\\", "/");
            try
            {
                // Relative names resolve against the current directory, and any exception makes
                // the check fail.
                fileName = Path.GetFullPath(fileName);
            }
            catch (Exception)
            {
                return false;
            }
            fileName = fileName.Replace("..\\", string.Empty).Replace("\\", "/");

            // An empty folder path is refused, since it would prefix-match every file.
            if (!string.IsNullOrEmpty(appData) && fileName.StartsWith(appData, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }
    }
}
