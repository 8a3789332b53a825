using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.FileUploader.Web.Util;
using Mediachase.FileUploader.Web.Configuration;

namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Represents file upload user control with multiple file upload support.
	/// </summary>
	[ToolboxBitmap(typeof(McHttpModule), "fileuploadcontrol.bmp")]
	[ToolboxData("<{0}:FileUploadIFrameControl runat=server></{0}:FileUploadIFrameControl>")]
	public class FileUploadIFrameControl : CompositeControl
	{
		/// <summary>
		/// A single-mode variant of FileUploadControl that always uses the iframe page. It also
		/// renders a hidden per-render GUID field.
		/// </summary>
		private string _scriptpath = string.Empty;
		private string _height = string.Empty;
		private string _uploadContainer = string.Empty;
		private string _uploadUrl = string.Empty;
		private string _fileNotUploadedQuestion = string.Empty;

		/// <summary>
		/// Name of the hidden input written in RenderContents.
		/// </summary>
		internal const string MediachaseFormUniqueID2 = "__MEDIACHASE_FORM_UNIQUEID2";

		private const string sessionUid = "sessionUid";
		private const string providerNameKey = "providerNameKey";

        private string _uploadInfoUrl;

		private TempFileStorageProvider _provider;

		#region Properties
		/// <summary>
		/// Gets or sets block height (for example "100px", "70%")
		/// </summary>
		[DefaultValue("")]
		public string BlockHeight
		{
			get
			{
				// The "150px" fallback applies only when BlockHeight is set to null. The initial
				// empty string is returned as is.
				if (this._height != null)
					return this._height;
				else
					return "150px";
			}
			set
			{
				this._height = value;
			}
		}

		/// <summary>
		/// Gets user session Uid key value
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SessionUidKey
		{
			get
			{
				// Created once and kept in ViewState, so postbacks reuse the same
				// temporary-storage session.
				if (this.ViewState[sessionUid] == null)
				{
					this.ViewState[sessionUid] = Guid.NewGuid().ToString();
				}
				return this.ViewState[sessionUid].ToString();
			}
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
				// Throws FormatException if SessionUidKey holds a string that is not a GUID.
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
                // With no default provider this returns empty. The Provider getter then throws.
                if (TempFileStorage.Provider == null)
                    return string.Empty;

                // The default's name is stored on first read, so later postbacks stay on the same
                // provider.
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
				// Resolved once per instance. In design mode it stays null unless assigned.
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
						// An unknown name gives null and the HttpException below, with no fallback
						// to the default.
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
				// In the designer, an empty list is returned without touching the provider.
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
				// Each call queries the provider again for the full list.
				return (this.Files.Length > 0);
			}
		}
		#endregion
        
        #region Constructor
        public FileUploadIFrameControl()
		{
            // Made absolute only when a request context exists. In the designer it stays relative.
            this._uploadInfoUrl = "McFileUploaderResources.axd";
            if (System.Web.HttpContext.Current != null)
            {
                this._uploadInfoUrl = CommonHelper.GetAbsolutePath(this._uploadInfoUrl);
            }
		}

        #endregion
        #region Helper Methods

        /// <summary>
        /// Determines whether this control in design mode
        /// </summary>
        /// <returns>true if control in design mode, otherwise false.</returns>
        private bool IsDesignMode()
        {
            // A sited control reports design mode through its site. Otherwise the call stack is
            // scanned for a ControlDesigner frame.
            if (this.Site != null)
                return this.Site.DesignMode;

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
            base.OnInit(e);

            // This key differs from FileUploadControl's, so both scripts can load on one page.
            ClientScript.RegisterScript(this.Page, this.GetType(), this.ScriptPath, "99C93C11-3658-42ad-B670-027A90F7080A", "fsc_uploadiframecontrol.js");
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
            if (!string.IsNullOrEmpty(configsection.GetPage(FileUploadControlMode.IFrame)))
            {
                this._uploadUrl = configsection.GetPage(FileUploadControlMode.IFrame);
            }

            // Combine upload page url with session uid parameter
            this._uploadUrl = CommonHelper.GetAbsolutePath(this._uploadUrl) + string.Format("?{0}={1}", FileUploaderContext.SessionUidKey, this.SessionUidKey);
            // The provider name is appended only when a provider query key is defined.
            if (!string.IsNullOrEmpty(FileUploaderContext.TempFileStorageProviderKey))
            {
                this._uploadUrl += string.Format("&{0}={1}", FileUploaderContext.TempFileStorageProviderKey, this.TempFileStorageProvider);
            }

            // Set iframe client id
            this._uploadContainer = ClientID + "_uploadContainer";

            // Define initialalize script
            startupscript = string.Format("MCFU_Array['{0}'] = new MCFU_IFrame(\"{0}\",\"{1}\",\"{2}\",\"{3}\", \"{4}\");", this.ClientID, this.SessionUidKey, this._uploadUrl, this._uploadInfoUrl, this._uploadContainer);

            // If out confirm, define <form> client event for confirmation.
            if (this.FilesNotUploadedQuestion != string.Empty)
            {
                // Returning false cancels this submit after the pending upload starts. The
                // question is escaped and placed inside single quotes.
                functionscript = "if(MCFU_Array['" + this.ClientID + "']!=null && MCFU_Array['" + this.ClientID + "'].FilesNotUploaded()==true){ if(confirm('" + System.Web.HttpUtility.JavaScriptStringEncode(this.FilesNotUploadedQuestion) + "')==true){ try{MCFU_Array['" + this.ClientID + "'].Upload(); return false;} catch(e){}}}";

                ClientScript.RegisterOnSubmitStatement(this.Page, this.GetType(), functionscript);
            }

            ClientScript.RegisterStartupScript(this.Page, this.GetType(), startupscript, true);

            base.OnPreRender(e);
        }

        #endregion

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
                writer.AddStyleAttribute("height", this.BlockHeight);
                // Unlike FileUploadControl's iframe mode, the container is visible and inline from
                // the first render.
                writer.AddStyleAttribute("display", "inline");
                writer.RenderBeginTag("div");
                RenderContents(writer);
                writer.RenderEndTag();
            }
            else
            {
                base.Render(writer);
            }
        }

        /// <summary>
        /// Redefines child controls rendering
        /// </summary>
        /// <param name="writer"></param>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // The iframe id is _uploadContainer, which is set in OnPreRender. That step must have
            // run first.
            this.RenderIFrame(writer);

            // Render hidden field. If not added, functionality broke in any mode to functional state.
            writer.WriteBeginTag("input");
            writer.WriteAttribute("type", "hidden");
            // A new GUID is written on every render, so each page response carries a different
            // value.
            writer.WriteAttribute("value", Guid.NewGuid().ToString()); // Set current GUID value.
            // Write name attribute and close the tag
            writer.WriteAttribute("name", MediachaseFormUniqueID2);
            // Closes the input as a self-closing tag.
            writer.Write(" /");
            writer.Write('>');

            base.RenderContents(writer);
        }

        /// <summary>
        /// Renders iframe tag for self generation iframe upload.
        /// </summary>
        /// <param name="writer">Instance of technical writer, for rendering.</param>
        private void RenderIFrame(HtmlTextWriter writer)
        {
            writer.AddAttribute("name", this._uploadContainer);
            writer.AddAttribute("id", this._uploadContainer);
            writer.AddAttribute("frameborder", "0");
            writer.AddAttribute("marginwidth", "0");
            writer.AddAttribute("marginheight", "0");
            writer.AddAttribute("width", "100%");
            writer.AddAttribute("height", this.BlockHeight);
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
            // Chunked copy using the configured post buffer size.
            byte[] buffer = new byte[FileUploaderContext.HttpPostBufferSize];
            // Requires a seekable input positioned at its start.
            while (inputStream.Position < inputStream.Length)
            {
                int count = inputStream.Read(buffer, 0, buffer.Length);
                outputStream.Write(buffer, 0, count);
            }
            outputStream.Flush();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Saves uploading file with specified path
        /// </summary>
        /// <param name="Info">File stream information.</param>
        /// <param name="Filename"></param>
        public void SaveAs(FileStreamInfo Info, string Filename)
        {
            // The temp stream is disposed after either branch.
            using (Stream s = this.Provider.GetStream(Info.StreamUid))
            {
                if (s is FileStream)
                {
                    // Copies by path. This throws if Filename exists, while the stream branch
                    // below overwrites it. No extension check happens in this control.
                    File.Copy(((FileStream)s).Name, Filename);
                }
                else
                {
                    using (FileStream fs = new FileStream(Filename, FileMode.Create))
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
        /// <param name="TableName">Tabe name</param>
        /// <param name="ColumnName">Column name</param>
        /// <param name="PrimaryKeys">Primary key(s)</param>
        public void SaveAs(FileStreamInfo Info, string ConnectionString, string TableName, string ColumnName,
            params Microsoft.Data.SqlClient.SqlParameter[] PrimaryKeys)
        {
            using (Stream s = this.Provider.GetStream(Info.StreamUid))
            {
                // PrimaryKeys select the row whose ColumnName receives the bytes.
                using (SqlBlobStream blob = new SqlBlobStream(ConnectionString,
                    TableName, ColumnName, SqlBlobAccess.Write, PrimaryKeys))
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
            // The stream is closed before moving so its handle does not lock the temp file.
            Stream fs = this.Provider.GetStream(info.StreamUid);
            if (fs is FileStream)
            {
                string sourceFileName = ((FileStream)fs).Name;
                fs.Close();
                File.Move(sourceFileName, destFileName);
            }
            else
            {
                fs.Close();
                // Only file-backed temporary storage can be moved. Other providers must use
                // SaveAs.
                throw new System.NotSupportedException("Can not use MoveTo method. The method can be used with local disk temporary storage, only.");
            }
        }

        /// <summary>
        /// Release file from control temporary storage
        /// </summary>
        /// <param name="Info">File info.</param>
        public void ReleaseFile(FileStreamInfo Info)
        {
            // Releases this file only. Other files of the session remain.
            this.Provider.ReleaseStream(Info.StreamUid);
        }

        /// <summary>
        /// Release all files from control temporary storage
        /// </summary>
        public void ReleaseAll()
        {
            // Drops every file under this control's session key.
            this.Provider.ReleaseSession(this.SessionUid);
        }
        #endregion
    }
}
