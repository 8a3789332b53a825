/*
 * Receives uploaded files and stores each one in an import/export folder. The folder is chosen
 * from the "datatype" query value and the file's extension. For each posted file, GetSavePath maps
 * the pair to a physical folder, the folder is created if missing, and the file is saved under its
 * own name or a numbered variant that is not taken yet. The saved path is written back as plain
 * text. An unsupported pair writes a localized error with status 412, and any exception writes its
 * message with status 500. With several files, the body collects one entry per file.
 */
using System;
using System.Web;
using System.IO;

using Mediachase.Web.Console.Common;

using CatalogUI = Resources.CatalogStrings;

namespace Mediachase.Commerce.Manager.Apps.Core.Uploader
{
    public class DnDUploadHandler : IHttpHandler
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            // A value of -1 makes the response expire at once, so a browser does not reuse an
            // earlier upload result.
            context.Response.Expires = -1;
            try
            {
                foreach (string file in context.Request.Files)
                {
                    HttpPostedFile hpf = context.Request.Files[file];
                    var fileExtension = System.IO.Path.GetExtension(hpf.FileName);
                    var dataType = GetDataType(context);
                    string savePath = GetSavePath(dataType, fileExtension);

                    // An empty path means GetSavePath found no folder for this datatype and
                    // extension pair.
                    if (savePath != "")
                    {
                        string imageFileName = System.IO.Path.GetFileName(hpf.FileName);

                        if (!Directory.Exists(savePath))
                            Directory.CreateDirectory(savePath);

                        // savePath comes from Server.MapPath, so the text written back to the
                        // client is a server file-system path, not a URL.
                        var imagePath = savePath + "/" + imageFileName;
                        if (File.Exists(imagePath))
                        {
                            var newPath = imagePath;
                            var newFileName = imageFileName;
                            var fileBaseName = Path.GetFileNameWithoutExtension(imageFileName);
                            int count = 1;
                            // Worked example: if "report.csv" exists, the loop tries
                            // "report(1).csv", then "report(2).csv", and stops at the first name
                            // that is free. The suffix keeps the extension of the uploaded name.
                            while (File.Exists(newPath))
                            {
                                // If a file with this name already exists append a number to the filename
                                newFileName = string.Format("{0}({1})" + fileExtension, fileBaseName, count++);
                                newPath = Path.Combine(savePath, newFileName);
                            }
                            hpf.SaveAs(Path.Combine(savePath, newFileName));
                            context.Response.Write(savePath + "/" + newFileName);
                            context.Response.StatusCode = 200;
                        }
                        else
                        {
                            hpf.SaveAs(Path.Combine(savePath, imageFileName));
                            context.Response.Write(savePath + "/" + imageFileName);
                            context.Response.StatusCode = 200;
                        }
                    }
                    else
                    {
                        context.Response.Write(CatalogUI.Upload_File_Error);
                        // 412 (Precondition Failed) tells the client that this type and extension
                        // pair is not accepted; nothing is saved.
                        context.Response.StatusCode = 412;
                    }
                }
            }
            catch (Exception ex)
            {
                context.Response.Write("Error: " + ex.Message);
                context.Response.StatusCode = 500;
            }
        }

        /// <summary>
        /// Returns null when the query string has no "datatype". A null value matches no case in
        /// GetSavePath, so the upload is rejected.
        /// </summary>
        private string GetDataType(HttpContext context)
        {
            return context.Request.QueryString["datatype"];
        }

        /// <summary>
        /// Supported pairs: catalog with .csv goes to csv/data, with .xml to csv/rule, and with
        /// .zip to catalog; metadata with .xml goes to metadata; tax with .csv goes to tax. The
        /// extension is compared in lower case, so ".CSV" also matches. Any other pair, including a
        /// file with no extension, returns an empty string.
        /// </summary>
        private string GetSavePath(string dataType, string fileExtension)
        {
            switch (dataType)
            {
                case "catalog":
                    if (fileExtension.ToLower() == ".csv")
                    {                        
                        return HttpContext.Current.Server.MapPath(ManagementHelper.GetImportExportFolderPath("csv/data"));
                    }
                    else if (fileExtension.ToLower() == ".xml")
                    {                        
                        return HttpContext.Current.Server.MapPath(ManagementHelper.GetImportExportFolderPath("csv/rule"));
                    }
                    else if (fileExtension.ToLower() == ".zip")
                    {
                        return HttpContext.Current.Server.MapPath(ManagementHelper.GetImportExportFolderPath("catalog"));
                    }
                    break;
                case "metadata":
                    if (fileExtension.ToLower() == ".xml")
                    {                        
                        return HttpContext.Current.Server.MapPath(ManagementHelper.GetImportExportFolderPath("metadata"));
                    }
                    break;
                case "tax":
                    if (fileExtension.ToLower() == ".csv")
                    {                        
                        return HttpContext.Current.Server.MapPath(ManagementHelper.GetImportExportFolderPath("tax"));
                    }
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request instead of
        /// sharing one.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
