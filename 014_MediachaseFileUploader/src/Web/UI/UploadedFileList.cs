using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.FileUploader.Web.UI.Design;
using Mediachase.FileUploader.Web.Util;

namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Summary description for UploadedFileList.
	/// </summary>
	[
		ToolboxBitmap(typeof(McHttpModule), "uploadedfilelist.bmp"),
		ToolboxData("<{0}:UploadedFileList runat=server></{0}:UploadedFileList>"),
		Designer(typeof(UploadedFileListDesigner))
	]
	public class UploadedFileList : CompositeControl
	{
		private bool _showThumbnail;
		private bool _stretchSmallImages;
		private ITemplate deleteCommandTemplate;
		private ClientBinderProviderType _clientBinderProvider;
		private string _fucontrol = string.Empty;
		private string _fuControlClientID = string.Empty;
		private string _scriptpath = string.Empty;
		private int _MaxThumbnailDimension = 50;

		#region Public Properties
		/// <summary>
		/// Template for the delete command.
		/// </summary>
		[PersistenceModeAttribute(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(TemplateDefaultContainer)),
		Browsable(false)]
		public ITemplate DeleteCommandTemplate
		{
			get { return deleteCommandTemplate; }
			set { deleteCommandTemplate = value; }
		}

		/// <summary>
		/// Gets or sets a client binder provider.
		/// </summary>
		public ClientBinderProviderType ClientBinderProvider
		{
			get 
			{
				return _clientBinderProvider;
			}
			set 
			{ 
				_clientBinderProvider = value; 
			}
		}

		/// <summary>
		/// Gets or sets the identifier for the linked FileUploadControl .
		/// </summary>
		/// <value>An empty string ("").</value>
		[IDReferenceProperty(typeof(FileUploadControl)),
		DefaultValue(""),
		]
		public string FileUploadControlID
		{
			get { return _fucontrol; }
			set { _fucontrol = value; }
		}

		/// <summary>
		/// Gets or sets the path to scripts.
		/// </summary>
		/// <value>An empty string ("").</value>
		public string ScriptPath
		{
			get { return _scriptpath; }
			set { _scriptpath = value; }
		}

		/// <summary>
		/// Gets or sets the flag defining whether show thumbnail
		/// </summary>
		/// <value><c>false</c>.</value>
		[DefaultValue(false)]
		public bool ShowThumbnail
		{
			get { return _showThumbnail; }
			set { _showThumbnail = value; }
		}

		/// <summary>
		/// Gets or sets maximum thumbnail's dimension size.
		/// </summary>
		/// <value>default value is 50</value>
		[DefaultValue(50)]
		public int MaxThumbnailDimension
		{
			get { return _MaxThumbnailDimension; }
			set { _MaxThumbnailDimension = value; }
		}

		/// <summary>
		/// Gets or set bool value which define should we stretch images with bigger size.
		/// </summary>
		/// <value><c>false</c>.</value>
		[DefaultValue(false)]
		public bool StretchSmallImages
		{
			get { return _stretchSmallImages; }
			set { _stretchSmallImages = value; }
		}
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="UploadedFileList"/> class.
		/// </summary>
		public UploadedFileList()
		{
		}
		
		/// <summary>
		/// OnInit
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e) 
		{
			base.OnInit (e);
			ClientScript.RegisterScript(Page, GetType(), ScriptPath, "9F7C5D42-3E8F-4399-9BB4-FD1EC4D1EC33", "fsc_fileslist.js");
		}

		protected override void OnPreRender(EventArgs e)
		{
			if(FileUploadControlID != null)
				_fuControlClientID = CommonHelper.GetClientIdByServerId2(this, FileUploadControlID);

			// When no template is set, the client receives the plain text "Delete" as the delete
			// command's markup.
			string content = @"Delete";
			if(DeleteCommandTemplate != null)
			{
				// The template is rendered to a string during PreRender so it can be passed to the
				// client as a JavaScript string literal. Newlines and tabs are stripped and double
				// quotes escaped to keep the literal on one line and unbroken. Backslashes and
				// single quotes are left as they are.
				HtmlTextWriter writer = new HtmlTextWriter(new System.IO.StringWriter());
				TemplateDefaultContainer containerTemplateDeleteCommand = new TemplateDefaultContainer();
				DeleteCommandTemplate.InstantiateIn(containerTemplateDeleteCommand);
				containerTemplateDeleteCommand.RenderControl(writer);
				content = writer.InnerWriter.ToString();
				content = content.Replace("\r\n", "");
				content = content.Replace("\t", "");
				content = content.Replace("\"", "\\\"");
			}
			// The booleans are formatted as "True"/"False", while the provider enum name is
			// lowercased. The client constructor must accept these forms, in this positional
			// order.
			string script = string.Format("MCFU_Array['{0}'] = new MCFList_Control(\"{0}\",\"{1}\", \"{2}\", \"{3}\", \"{4}\", \"{5}\", \"{6}\");",
				ClientID, _fuControlClientID, content, ClientBinderProvider.ToString().ToLower(), ShowThumbnail, StretchSmallImages, MaxThumbnailDimension);
			Mediachase.FileUploader.Web.Util.ClientScript.RegisterStartupScript(Page, GetType(), script, true);

			base.OnPreRender (e); 
		}

		#region Render
		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute("id", this.ClientID);
			// The client script raises this attribute to refresh the list when the upload state
			// changes.
			writer.AddAttribute("onMCFUstatechanged", "MCFList_StateChangedHandler('" + ClientID + "');");
			base.AddAttributesToRender (writer);

			writer.RenderBeginTag("div");
			RenderContents (writer);
			writer.RenderEndTag();
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			base.RenderContents (writer);
		}
		#endregion
	}
}
