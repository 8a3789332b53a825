/*
 * Renders a div holding up to four hidden links (show, hide, upload, cancel). Each link's href
 * calls a method on the client script object that belongs to a referenced upload control. OnInit
 * registers the client script file. OnPreRender resolves the upload control's client id, derives
 * the link ids from this control's ClientID, and registers a startup script that builds this
 * control's client object from those ids. Render then writes the div with a state-change handler,
 * and RenderContents writes each enabled link, so OnPreRender must run first or the link ids stay
 * empty.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Mediachase.FileUploader.Web.Util;

namespace Mediachase.FileUploader.Web.UI
{
	[ToolboxBitmap(typeof(Mediachase.FileUploader.McHttpModule), "fileuploadactions.bmp"),
	ToolboxData("<{0}:FileUploadActions runat=server></{0}:FileUploadActions>"),
	Designer(typeof(Mediachase.FileUploader.Web.UI.Design.FileUploadActionsDesigner))
	]
	public class FileUploadActions : CompositeControl
	{
		/// <summary>
		/// Server-side ID of the upload control; its client id is stored alongside once OnPreRender
		/// resolves it.
		/// </summary>
		string _fucontrol = String.Empty;
		string _fuControlClientID = String.Empty;
		string _scriptpath = String.Empty;

		/// <summary>
		/// Element ids of the four links, empty until OnPreRender fills them; the paired text
		/// fields are the link captions used when no template is set.
		/// </summary>
		string _aShow = String.Empty;
		string _aShowText = "Show";
		string _aHide = String.Empty;
		string _aHideText = "Hide";
		string _aUpload = String.Empty;
		string _aUploadText = "Upload";
		string _aCancel = String.Empty;
		string _aCancelText = "Cancel";
		bool _displayShow = true;
		bool _displayHide = true;
		bool _displayUpload = true;
		bool _displayCancel = true;

		#region Properties

		/// <summary>
		/// When a template is set, it replaces the matching plain-text caption, and it is
		/// instantiated into a new container on every render.
		/// </summary>
		private ITemplate showTextTemplate;
        [ 
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(TemplateDefaultContainer)),
        Browsable(false)
        ] 
        public ITemplate ShowTextTemplate
        {
            get { return showTextTemplate; }
            set { showTextTemplate = value; }
        }

		private ITemplate hideTextTemplate;
        [ 
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(TemplateDefaultContainer)),
        Browsable(false)
        ] 
        public ITemplate HideTextTemplate
        {
            get { return hideTextTemplate; }
            set { hideTextTemplate = value; }
        }

		private ITemplate uploadTextTemplate;
        [ 
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(TemplateDefaultContainer)),
        Browsable(false)
        ] 
        public ITemplate UploadTextTemplate
        {
            get { return uploadTextTemplate; }
            set { uploadTextTemplate = value; }
        }

		private ITemplate cancelTextTemplate;
        [ 
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(TemplateDefaultContainer)),
        Browsable(false)
        ] 
        public ITemplate CancelTextTemplate
        {
            get { return cancelTextTemplate; }
            set { cancelTextTemplate = value; }
        }

		public string ShowActionText
		{
			get{ return _aShowText; }
			set{ _aShowText = value; }
		}

		public string HideActionText
		{
			get{ return _aHideText; }
			set{ _aHideText = value; }
		}

		public string UploadActionText
		{
			get{ return _aUploadText; }
			set{ _aUploadText = value; }
		}

		public string CancelActionText
		{
			get{ return _aCancelText; }
			set{ _aCancelText = value; }
		}

		public bool DisplayShow
		{
			get{ return _displayShow ; }
			set{ _displayShow  = value; }
		}

		public bool DisplayHide
		{
			get{ return _displayHide ; }
			set{ _displayHide = value; }
		}

		public bool DisplayUpload
		{
			get{ return _displayUpload ; }
			set{ _displayUpload = value; }
		}

		public bool DisplayCancel
		{
			get{ return _displayCancel ; }
			set{ _displayCancel = value; }
		}

		/// <summary>
		/// Defaults to an empty string; OnPreRender resolves it to a client id through
		/// CommonHelper.
		/// </summary>
		[DefaultValue(""), IDReferenceProperty(typeof(FileUploadControl))]
		public string FileUploadControlID
		{
			get{ return _fucontrol ; }
			set{ _fucontrol = value; }
		}

		/// <summary>
		/// Passed to ClientScript.RegisterScript in OnInit together with the script file name.
		/// </summary>
		public string ScriptPath
		{
			get{ return _scriptpath; }
			set{ _scriptpath = value; }
		}

		#endregion

		public FileUploadActions()
		{

		}

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			ClientScript.RegisterScript(this.Page, this.GetType(), ScriptPath, 
				"F0EC1867-1597-47f2-9402-68CBDE46692E", "fsc_uploadactions.js");
		}

		protected override void OnPreRender(System.EventArgs e)
		{
			// Only a null ID skips the lookup; the empty default is still passed to
			// GetClientIdByServerId2.
			if(FileUploadControlID != null)
				_fuControlClientID = CommonHelper.GetClientIdByServerId2(this, FileUploadControlID);

			// For example, a ClientID of "ctl00_acts" gives "ctl00_acts_aShow", "ctl00_acts_aHide"
			// and so on; RenderContents writes these same ids, which lets the client object find
			// its links.
			_aShow = ClientID + "_aShow";
			_aHide = ClientID + "_aHide";
			_aUpload = ClientID + "_aUpload";
			_aCancel = ClientID + "_aCancel";

			// Builds, for example, MCFU_Array['ctl00_acts'] = new MCFUA_Control("ctl00_acts",
			// "<upload client id>", "ctl00_acts_aShow", ...), keyed by this control's ClientID.
			string s = String.Format("MCFU_Array['{0}'] = new MCFUA_Control(\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\");",
				ClientID, _fuControlClientID, _aShow, _aHide, _aUpload, _aCancel);

			ClientScript.RegisterStartupScript(this.Page, this.GetType(), s, true);
			base.OnPreRender (e);
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
			// The handler call names this control's ClientID, which ties the div to the client
			// object created by the startup script.
			writer.AddAttribute("onMCFUstatechanged", "MCFUA_StateChangedHandler('" + ClientID + "');");

			// Pending attributes are consumed by RenderBeginTag, so the base attributes must be
			// added before it or they would be left off the div.
			base.AddAttributesToRender(writer);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);

			RenderContents(writer);

			writer.RenderEndTag();
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if(DisplayShow)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, _aShow);
				// Every link is rendered hidden; no server code here makes it visible.
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				// The href targets the upload control's entry in MCFU_Array, not this control's
				// entry, so the click runs on the upload control itself.
				writer.AddAttribute(HtmlTextWriterAttribute.Href, 
					String.Format("javascript:MCFU_Array['{0}'].Show();", _fuControlClientID));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				// A template's content is rendered through a fresh TemplateDefaultContainer;
				// without a template, the caption text is written directly.
				if(ShowTextTemplate!=null)
				{
					TemplateDefaultContainer t = new TemplateDefaultContainer();
					ShowTextTemplate.InstantiateIn(t);
					t.RenderControl(writer);
				}
				else
				{
					writer.Write(ShowActionText);
				}
				writer.RenderEndTag();
				// Two non-breaking spaces follow each of the first three links; Cancel comes last
				// and gets none.
				writer.Write("&nbsp;&nbsp;");
			}

			if(DisplayHide)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, _aHide);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				writer.AddAttribute(HtmlTextWriterAttribute.Href, 
					String.Format("javascript:MCFU_Array['{0}'].Hide();", _fuControlClientID));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				if(HideTextTemplate!=null)
				{
					TemplateDefaultContainer t = new TemplateDefaultContainer();
					HideTextTemplate.InstantiateIn(t);
					t.RenderControl(writer);
				}
				else
				{
					writer.Write(HideActionText);
				}				
				writer.RenderEndTag();
				writer.Write("&nbsp;&nbsp;");
			}

			if(DisplayUpload)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, _aUpload);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				writer.AddAttribute(HtmlTextWriterAttribute.Href, 
					String.Format("javascript:MCFU_Array['{0}'].Upload();", _fuControlClientID));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				if(UploadTextTemplate!=null)
				{
					TemplateDefaultContainer t = new TemplateDefaultContainer();
					UploadTextTemplate.InstantiateIn(t);
					t.RenderControl(writer);
				}
				else
				{
					writer.Write(UploadActionText);
				}				
				writer.RenderEndTag();
				writer.Write("&nbsp;&nbsp;");
			}

			if(DisplayCancel)
			{
				writer.AddAttribute(HtmlTextWriterAttribute.Id, _aCancel);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
				writer.AddAttribute(HtmlTextWriterAttribute.Href, 
					String.Format("javascript:MCFU_Array['{0}'].Cancel();", _fuControlClientID));
				writer.RenderBeginTag(HtmlTextWriterTag.A);
				if(CancelTextTemplate!=null)
				{
					TemplateDefaultContainer t = new TemplateDefaultContainer();
					CancelTextTemplate.InstantiateIn(t);
					t.RenderControl(writer);
				}
				else
				{
					writer.Write(CancelActionText);
				}				
				writer.RenderEndTag();
			}

			// Called after the links, so any child controls render at the end of the div.
			base.RenderContents (writer);
		}
	}
}
