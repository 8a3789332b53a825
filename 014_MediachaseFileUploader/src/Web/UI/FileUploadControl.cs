using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.FileUploader.Web.Configuration;
using Mediachase.FileUploader.Web.Util;

namespace Mediachase.FileUploader.Web.UI
{
    /// <summary>
    /// Represents file upload user control with multiple file upload support.
    /// </summary>
	[ToolboxBitmap(typeof(McHttpModule), "fileuploadcontrol.bmp")]
    [ToolboxData("<{0}:FileUploadControl runat=server></{0}:FileUploadControl>")]
    public class FileUploadControl : CompositeControl
	{
        /// <summary>
        /// Each instance keeps its own rendering state. The upload session identity and the
        /// provider name live in ViewState, so they survive postbacks.
        /// </summary>
        private FileUploadControlMode _modeType = FileUploadControlMode.IFrame;    		
		private string _scriptpath = string.Empty;
		private string _height = string.Empty;
		private string _uploadContainer = string.Empty;
		private string _uploadUrl = string.Empty;
		private string _fileNotUploadedQuestion = string.Empty;

        private const string sessionUid = "sessionUid";
        private const string providerNameKey = "providerNameKey";

        private string _uploadInfoUrl;

        /// <summary>
        /// Null or empty means any extension may be saved. Only SaveAs(FileStreamInfo, string)
        /// checks this set.
        /// </summary>
        private IEnumerable<string> _allowedFileTypes;

        private TempFileStorageProvider _provider;
        #region Properties
        /// <summary>
        /// Gets or sets uploading mode type
        /// </summary>
        public FileUploadControlMode ModeType
        {
            get
            {
                return this._modeType;
            }
            set
            {
                this._modeType = value;
            }
        }

        /// <summary>
        /// Gets or sets block height (for example "100px", "70%")
        /// </summary>
        [DefaultValue("")]
        public string BlockHeight
        {
            // The "150px" fallback applies only when BlockHeight is set to null. The initial empty
            // string is returned as is, so no height value is emitted.
            get
            {
                if (this._height != null)
                    return this._height;

                return "150px";
            }
            set
            {
                this._height = value;
            }
        }

        public string AllowedFileTypes
        {
            get
            {
                // The value comes back joined with commas, with duplicates already removed by the
                // set.
                if (this._allowedFileTypes != null)
                {
                    return string.Join(",", _allowedFileTypes);
                }

                return string.Empty;
            }
            set
            {
                // Entries are split on commas, blank entries are dropped, and matching ignores
                // case. SaveAs compares them with Path.GetExtension, which keeps the leading dot.
                // So ".jpg,.png" allows "photo.JPG", but "jpg" never matches anything. Assigning
                // null throws NullReferenceException.
                this._allowedFileTypes = new HashSet<string>(value.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Gets user session Uid key value
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SessionUidKey
        {
            // The key is created once and stored in ViewState. This ties uploads from the same
            // control to one temporary-storage session across postbacks.
            get
            {
                if (this.ViewState[sessionUid] == null)
                {
                    this.ViewState[sessionUid] = Guid.NewGuid().ToString();
                }
                return this.ViewState[sessionUid].ToString();
            }
            // Assigning a value moves the control onto another storage session. Files uploaded
            // under the previous key stay in the provider.
            protected set
            {
                this.ViewState[sessionUid] = value;
            }
        }

        /// <summary>
        /// Gets user session Uid value
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid SessionUid
        {
            get
            {
                // Throws FormatException if SessionUidKey was set to a string that is not a GUID.
                return new Guid(this.SessionUidKey);
            }
            set
            {
                this.SessionUidKey = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets confirm question. It displays if user click submit but uploading files are not uploaded yet.
        /// </summary>
        [DefaultValue("")]
        public string FilesNotUploadedQuestion
        {
            get
            {
                return this._fileNotUploadedQuestion;
            }
            set
            {
                this._fileNotUploadedQuestion = value;
            }
        }

        /// <summary>
        /// Gets or sets temporary file storage provider name
        /// </summary>
        [Category("Behavior")]
        [DefaultValue("")]
        public string TempFileStorageProvider
        {
            get
            {
				// With no default provider configured, this returns empty even if a name was
				// stored in ViewState. The Provider getter then throws.
				if (TempFileStorage.Provider == null)
					return string.Empty;

				// The default provider's name is stored in ViewState on first read. Later
				// postbacks then keep using the same provider.
				if (this.ViewState[providerNameKey] == null)
				{
                    this.ViewState[providerNameKey] = TempFileStorage.Provider.Name;
				}

                return this.ViewState[providerNameKey].ToString();
            }
            set
            {
                this.ViewState[providerNameKey] = value;
            }
        }

        /// <summary>
        /// Gets current storage provider
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
        public TempFileStorageProvider Provider
        {
            get
            {
                // The provider is resolved once per control instance and cached. In design mode it
                // stays null unless assigned.
                if (this._provider == null && !this.DesignMode)
                {
                    // Provider's name is not configured
                    if (string.IsNullOrEmpty(this.TempFileStorageProvider))
                    {
                        // Get Default temporary storage provider
                        TempFileStorageProvider defaultProvider = TempFileStorage.Provider;

                        if (defaultProvider == null)
                            throw new System.Web.HttpException("TempFileStorageProvider Default Provider Not Found.");

                        _provider = defaultProvider;
                    }
                    else
                    {
                        // An unknown name yields null and raises the HttpException below, rather
                        // than falling back to the default provider.
                        _provider = TempFileStorage.Providers[this.TempFileStorageProvider];

						if (_provider == null)
							throw new System.Web.HttpException(string.Format("TempFileStorageProvider '{0}' Provider Not Found.", this.TempFileStorageProvider));
                    }
                }

                return this._provider;
            }
            set
            {
                this._provider = value;
            }
        }

		/// <summary>
		/// Gets or sets client script path
		/// </summary>
		public string ScriptPath
		{
			get
			{
				return this._scriptpath;
			}
			set
			{
				this._scriptpath = value;
			}
		}

        /// <summary>
        /// Gets uploaded files list
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FileStreamInfo[] Files
        {
            get
            {
                // In the designer, no provider lookup happens, so design surfaces work without
                // configuration.
                if (IsDesignMode())
                    return new FileStreamInfo[0];
                else
                    return this.Provider.GetFileStreamInfos(this.SessionUid);
            }
        }

        /// <summary>
        /// Gets whether or not any file uploaded
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasFiles
        {
            get
            {
                // Each call asks the provider for the full file list again. Read Files once when
                // both the count and the list are needed.
                return (this.Files.Length > 0);
            }
        }
        #endregion

        public FileUploadControl()
		{
            // The resource handler path is relative. It is made absolute only when a request
            // context exists, which is not the case in the designer.
            _uploadInfoUrl = "McFileUploaderResources.axd";
            if (System.Web.HttpContext.Current != null)
            {
                _uploadInfoUrl = CommonHelper.GetAbsolutePath(this._uploadInfoUrl);
            }
		}

        /// <summary>
        /// Determines whether this control in design mode
        /// </summary>
        /// <returns>true if control in design mode, otherwise false.</returns>
		private bool IsDesignMode()
		{
			// A sited control reports design mode through its site.
			if (this.Site != null) 
				return this.Site.DesignMode;

			// Without a site, design mode is detected by scanning the call stack for a
			// ControlDesigner frame. This is slow, so it is called only on render and on reading
			// Files.
			System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(); // Gets the StackTrace for the current thread

			int numFrames = st.FrameCount; // Extracts the number of stacked frames

			// Examines the frames in the StackTrace, except the last one
			for (int i = 0; i < numFrames - 1; i++) 
			{
				Type callingclass = st.GetFrame(i).GetMethod().DeclaringType; // Gets the current frame type

				// Checks if the user control IntelliSense type is a subclass of ControlDesigner
				if (typeof(System.Web.UI.Design.ControlDesigner).IsAssignableFrom(callingclass)) 
				{
					// Desing type found!
					return true; // Exits method
				}

			}

			return false;
		}

		/// <summary>
		/// Attaches client scripts to a page
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit (e);

            // The fixed key makes the script file register once per page, however many upload
            // controls the page holds.
            ClientScript.RegisterScript(this.Page, this.GetType(), this.ScriptPath, "D540205B-1CD2-4b58-B7E5-30F7F7AC4587", "fsc_uploadcontrol.js");
		}

		/// <summary>
		/// Defines server script to a page
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPreRender(EventArgs e)
		{
			string startupscript = "";
			string functionscript = string.Empty;

            // Get configuration section
            FileUploadControlSection configsection = (FileUploadControlSection)ConfigurationManager.GetSection("mediachase.fileUploader/fileUploadControl");
            // If not found, create default
            if (configsection == null)
                configsection = new FileUploadControlSection();

			// Retrieves upload page url from configuration
			if (!string.IsNullOrEmpty(configsection.GetPage(this.ModeType))) 
			{
				// The configured page for the current mode replaces the URL. If nothing is
				// configured, the previous _uploadUrl value, empty at first, is used.
				this._uploadUrl = configsection.GetPage(this.ModeType);
			}

			// Combine upload page url with session uid and Provider Name parameter
			this._uploadUrl = CommonHelper.GetAbsolutePath(this._uploadUrl) + string.Format("?{0}={1}", FileUploaderContext.SessionUidKey, this.SessionUidKey);
			// The provider name is appended only when a query key for it is defined. For example,
			// "Upload.aspx" becomes "/app/Upload.aspx?{sessionKey}={guid}&{providerKey}={name}".
			if (!string.IsNullOrEmpty(FileUploaderContext.TempFileStorageProviderKey))
			{
                this._uploadUrl += string.Format("&{0}={1}", FileUploaderContext.TempFileStorageProviderKey, this.TempFileStorageProvider);
			}

			// Set iframe client id
			this._uploadContainer = ClientID + "_uploadContainer";

            // Each mode creates a different client object. They share the same first four
            // arguments: client id, session key, upload URL and info URL.
            switch (this.ModeType)
            {
                case FileUploadControlMode.Embedded:
                    // First, find the page form tag, and check if it has "enctype" attribute.
                    if (this.Page.Form != null && this.Page.Form.Enctype.Length == 0)
                        this.Page.Form.Enctype = "multipart/form-data";
                    foreach (System.Web.UI.Control item in this.Page.Controls)
                    {
                        if (item is System.Web.UI.HtmlControls.HtmlForm)
                        {
                            // Files can post with the page only when the form uses multipart
                            // encoding. An enctype that is already set is kept unchanged.
                            if (((System.Web.UI.HtmlControls.HtmlForm)item).Enctype.Length == 0)
                            {
                                // If not found, add "enctype" attribute with "multipart/form-data" value.
                                ((System.Web.UI.HtmlControls.HtmlForm)item).Enctype = "multipart/form-data";
                            }

                            // Breake a foreach loop
                            break;
                        }
                    }


                    // Runs only when Embedded mode has choiced
                    string qs = System.IO.Path.GetFileName(this.Page.Request.Path);

                    // Get all QueryString and Form keys && values, and add into Dictionary.
                    Dictionary<string, string> qskeys = new Dictionary<string, string>();

                    // Get query string keys
                    foreach (string key in this.Page.Request.QueryString.Keys)
                    {
                        // Query strings can contain value-only entries, whose key is null. Those
                        // are skipped.
                        if (!string.IsNullOrEmpty(key))
                            qskeys.Add(key, this.Page.Request.QueryString[key]);
                    }

                    // Hack to add uploader context parameters
                    // Add current Session Uid Key (Add or Replace, if contains)
                    if (!qskeys.ContainsKey(FileUploaderContext.SessionUidKey))
                    {
                        qskeys.Add(FileUploaderContext.SessionUidKey, this.SessionUidKey);
                    }
                    else if (qskeys[FileUploaderContext.SessionUidKey] != this.SessionUidKey)
                    {
                        qskeys[FileUploaderContext.SessionUidKey] = this.SessionUidKey;
                    }
                    // Temporary File Storage Provider Name (Add or Replace, if contains)
                    if (!string.IsNullOrEmpty(FileUploaderContext.TempFileStorageProviderKey))
                    {
                        if (!qskeys.ContainsKey(FileUploaderContext.TempFileStorageProviderKey))
                        {
                            qskeys.Add(FileUploaderContext.TempFileStorageProviderKey, this.TempFileStorageProvider);
                        }
                        else if (qskeys[FileUploaderContext.TempFileStorageProviderKey] != this.TempFileStorageProvider)
                        {
                            qskeys[FileUploaderContext.TempFileStorageProviderKey] = this.TempFileStorageProvider;
                        }
                    }

                    string qQueryString = "";

                    // Create querystring in "key=value" format
                    foreach (string key in qskeys.Keys)
                        qQueryString += string.Format("&{0}={1}", System.Web.HttpUtility.UrlEncode(key), System.Web.HttpUtility.UrlEncode(qskeys[key]));

                    // First "&" character replace and add to file name
                    if (qQueryString != "")
                        qs += "?" + qQueryString.Substring(1);

                    // Values are written between double quotes inside a JavaScript string. A
                    // double quote in the URL or path would end the literal.
                    startupscript = string.Format("MCFU_Array['{0}'] = new MCFU_Embedded(\"{0}\",\"{1}\",\"{2}\",\"{3}\", \"{4}\");", this.ClientID, this.SessionUidKey, this._uploadUrl, this._uploadInfoUrl, qs);

                    // On every form submit, the embedded client object shows its popup while the
                    // page posts.
                    ClientScript.RegisterOnSubmitStatement(this.Page, this.GetType(), string.Format("MCFU_Array['{0}'].MCFU_ShowPopUp();", this.ClientID));
                    break;

                case FileUploadControlMode.IFrame:
                    // Define initialalize script
                    startupscript = string.Format("MCFU_Array['{0}'] = new MCFU_IFrame(\"{0}\",\"{1}\",\"{2}\",\"{3}\", \"{4}\");", this.ClientID, this.SessionUidKey, this._uploadUrl, this._uploadInfoUrl, this._uploadContainer);

                    // If out confirm, define <form> client event for confirmation.
                    if (this.FilesNotUploadedQuestion != string.Empty)
                    {
                        // The statement runs on form submit. When files are still pending and the
                        // user confirms, it starts the upload and returns false to cancel this
                        // submit. The question is escaped and placed inside single quotes.
                        functionscript = "if(MCFU_Array['" + this.ClientID + "']!=null && MCFU_Array['" + this.ClientID + "'].FilesNotUploaded()==true){ if(confirm('" + System.Web.HttpUtility.JavaScriptStringEncode(this.FilesNotUploadedQuestion) + "')==true){ try{MCFU_Array['" + this.ClientID + "'].Upload(); return false;} catch(e){}}}";
                        ClientScript.RegisterOnSubmitStatement(this.Page, this.GetType(), functionscript);
                    }
                    break;

                case FileUploadControlMode.PopUp:
                    startupscript = string.Format("MCFU_Array['{0}'] = new MCFU_PopUp(\"{0}\",\"{1}\",\"{2}\",\"{3}\");", this.ClientID, this.SessionUidKey, this._uploadUrl, this._uploadInfoUrl);
                    break;
            }

            // Every mode sets startupscript. An unknown mode would register an empty startup
            // block.
            ClientScript.RegisterStartupScript(this.Page, this.GetType(), startupscript, true);

			base.OnPreRender (e);
		}

		/// <summary>
		/// Create control rendering
		/// </summary>
		/// <param name="writer"></param>
		protected override void Render(HtmlTextWriter writer)
		{
			// just render layout in non-design mode
			if (!IsDesignMode())
			{
				writer.AddAttribute("id", this.ClientID);
                // Only the iframe mode gets a fixed height and starts hidden. The embedded and
                // popup containers size to their content.
                if (ModeType == FileUploadControlMode.IFrame)
                {
                    writer.AddStyleAttribute("height", this.BlockHeight);
                    writer.AddStyleAttribute("display", "none");
                }
				writer.RenderBeginTag("div");
				// The container div must carry ClientID, the same id passed to the client object
				// in OnPreRender.
				RenderContents(writer);
				writer.RenderEndTag();
			}
			else
			{
				// In the designer, the default composite rendering is shown instead of the upload
				// markup.
				base.Render(writer);
			}
		}

		/// <summary>
		/// Redefines child controls rendering
		/// </summary>
		/// <param name="writer"></param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
            switch (ModeType)
            {
                case FileUploadControlMode.Embedded:
                    // Embedded mode
                    this.RenderEmbedded(writer);
                    break;
                case FileUploadControlMode.IFrame:
                    // self generating IFrame
                    this.RenderIFrame(writer);
                    break;
                // Popup mode renders only the empty container div. Its UI comes entirely from the
                // client script.
                case FileUploadControlMode.PopUp:			
                    break;
            }

			base.RenderContents (writer);
		}

        /// <summary>
        /// Renders html tag for embedded upload.
        /// </summary>
        /// <param name="writer">Instance of technical writer, for rendering.</param>
        private void RenderEmbedded(HtmlTextWriter writer)
        {
            // Create MultiFile upload control
            McHtmlInputFile mcFile = new McHtmlInputFile();
            // Allows the input to accept several files in one post.
            mcFile.MultiFileUpload = true;

            // The container id is _uploadContainer, which is set in OnPreRender. Rendering
            // therefore depends on OnPreRender having run first.
            writer.AddAttribute("id", _uploadContainer);
            writer.AddStyleAttribute("height", this.BlockHeight);
            writer.AddStyleAttribute("overflow-y", "auto");
            writer.AddAttribute("width", "100%");
            writer.RenderBeginTag("div");
            // The fixed ID is the name the embedded post is expected to carry.
            mcFile.ID = "McFileUp";
            mcFile.Attributes.Add("size", "60");
            mcFile.Style.Add("width", "60%");
            mcFile.RenderControl(writer);
            writer.RenderEndTag();
        }

        /// <summary>
        /// Renders iframe tag for self generation iframe upload.
        /// </summary>
        /// <param name="writer">Instance of technical writer, for rendering.</param>
        private void RenderIFrame(HtmlTextWriter writer)
        {
            // Name and id are both set, so the frame can be targeted by name as well as found by
            // id.
            writer.AddAttribute("name", _uploadContainer);
            writer.AddAttribute("id", _uploadContainer);
            writer.AddAttribute("frameborder", "0");
            writer.AddAttribute("marginwidth", "0");
            writer.AddAttribute("marginheight", "0");
            writer.AddAttribute("width", "100%");
            writer.AddAttribute("height", this.BlockHeight);
            // The src is the URL built in OnPreRender, including the session and provider
            // parameters.
            writer.AddAttribute("src", this._uploadUrl);

            writer.RenderBeginTag("iframe");
            writer.RenderEndTag();
        }
        #region Init Helper methods
        /// <summary>
		/// Copies a stream into another.
		/// </summary>
		/// <param name="inputStream">Source stream.</param>
		/// <param name="outputStream">Target stream.</param>
		private void CopyStream(Stream inputStream, Stream outputStream)
		{
			// Copies in chunks of the configured post buffer size, so large files are never held
			// in memory whole.
			byte[] buffer = new byte[FileUploaderContext.HttpPostBufferSize];
			// The loop uses Position and Length, so the input stream must be seekable and
			// positioned at its start.
			while (inputStream.Position < inputStream.Length)
			{
				int count = inputStream.Read(buffer, 0, buffer.Length);
				outputStream.Write(buffer, 0, count);
			}
			// Flushing here pushes buffered bytes to disk or the database before the caller
			// disposes the target.
			outputStream.Flush();
		}
        #endregion

        #region Public Methods
        /// <summary>
        /// Saves uploading file with specified path
        /// </summary>
        /// <param name="info">File stream information.</param>
        /// <param name="filename"></param>
        public void SaveAs(FileStreamInfo info, string filename)
        {
            // The extension includes its dot, and a name without one gives "". Such a name is
            // rejected whenever an allow-list is set.
            string extension = Path.GetExtension(filename);

            if (this._allowedFileTypes != null && this._allowedFileTypes.Any() && !this._allowedFileTypes.Contains(extension))
            {
                throw new InvalidOperationException("The file type is not allowed to upload");
            }

            // The stream is disposed after the copy whichever branch runs.
            using (Stream s = this.Provider.GetStream(info.StreamUid))
            {
                // A file-backed temp stream is copied by path, which avoids reading it through the
                // buffer. File.Copy throws if the target already exists.
                if (s is FileStream)
                {
                    File.Copy(((FileStream)s).Name, filename);
                }
                else
                {
                    // FileMode.Create overwrites an existing target, unlike the File.Copy branch
                    // above.
                    using (FileStream fs = new FileStream(filename, FileMode.Create))
                    {
                        CopyStream(s, fs);
                    }
                }
            }
        }

        /// <summary>
        /// Saves uploading file into DB
        /// </summary>
        /// <param name="Info">File info.</param>
        /// <param name="ConnectionString">Connection string</param>
        /// <param name="TableName">Table name</param>
        /// <param name="ColumnName">Column name</param>
        /// <param name="PrimaryKeys">Primary key(s)</param>
        public void SaveAs(FileStreamInfo Info, string ConnectionString, string TableName, string ColumnName,
            params Microsoft.Data.SqlClient.SqlParameter[] PrimaryKeys)
        {
            using (Stream s = Provider.GetStream(Info.StreamUid))
            {
                // The target row is chosen by PrimaryKeys and the blob is written into ColumnName.
                using (SqlBlobStream blob = new SqlBlobStream(ConnectionString, TableName, ColumnName, SqlBlobAccess.Write, PrimaryKeys))
                {
                    CopyStream(s, blob);
                }
            }
        }

        /// <summary>
        /// Moves file to new location.
        /// </summary>
        /// <param name="destFileName">The name of the new file to copy to.</param>
        /// <param name="info">File stream information.</param>
        public void MoveTo(FileStreamInfo info, string destFileName)
        {
            // The stream is closed before the move, so its handle no longer holds the temp file.
            Stream fs = this.Provider.GetStream(info.StreamUid);
            if (fs is FileStream)
            {
                string sourceFileName = ((FileStream)fs).Name;
                fs.Close();
                // After the move, the provider's entry no longer has a file behind it. File.Move
                // throws if the destination exists.
                File.Move(sourceFileName, destFileName);
            }
            else
            {
                // The stream is closed before throwing so the provider's handle is not left open.
                fs.Close();
                throw new System.NotSupportedException("Can not use MoveTo method. The method can be used with local disk temporary storage, only.");
            }
        }

        /// <summary>
        /// Release file from control temporary storage
        /// </summary>
        /// <param name="Info">File info.</param>
        public void ReleaseFile(FileStreamInfo Info)
        {
            // Removes only this file; other files of the session remain listed.
            this.Provider.ReleaseStream(Info.StreamUid);
        }

        /// <summary>
        /// Release all files from control temporary storage
        /// </summary>
        public void ReleaseAll()
        {
            // Drops every file uploaded under this control's session key.
            this.Provider.ReleaseSession(this.SessionUid);
        }
        #endregion
    }
}
