using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Mediachase.FileUploader.Web.UI.Design;
using Mediachase.FileUploader.Web.Util;

namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Summary description for FileUploadProgress.
	/// </summary>
	[
		ToolboxBitmap(typeof(McHttpModule), "fileuploadprogress.bmp"),
		ToolboxData("<{0}:FileUploadProgress runat=server></{0}:FileUploadProgress>"),
		Designer(typeof(FileUploadProgressDesigner))
	]
	public class FileUploadProgress : CompositeControl
	{
		/// <summary>
		/// ID of FileUploadControl on page
		/// </summary>
		private string _fucontrol = string.Empty;

		/// <summary>
		/// Client ID of the linked FileUploadControl.
		/// </summary>
		private string _fuControlClientID = string.Empty;

		/// <summary>
		/// Path to javascripts associated with the control.
		/// </summary>
		private string _scriptpath = string.Empty;

		#region Templates
		private ITemplate infoTemplate;
		private ITemplate waitTemplate;
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the FileUploadControl on which the upload status for files being uploaded is displayed.
		/// </summary>
		/// <value>An empty string (""), which is the default value. </value>
		[
		IDReferenceProperty(typeof(FileUploadControl)),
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
		/// <value>An empty string (""), which is the default value.</value>
		public string ScriptPath
		{
			get { return _scriptpath; }
			set { _scriptpath = value; }
		}

		#region Style Properties

		/// <summary>
		/// Gets the style of the upload progress bar.
		/// </summary>
		/// <value>
		/// A <see cref="T:System.Web.UI.WebControls.Style"/> that contains the custom style settings defined in the .aspx file.
		/// </value>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		[Category("Style")]
		public Style ProgressBarStyle
		{
			get
			{
				// Created lazily with a green fill and 15px height, so a page that never sets the
				// style still draws a visible bar. Once view state tracking has begun, the new
				// style must start tracking too, or changes made after this point would not
				// persist across postbacks.
				if (_progressBarStyle == null)
				{
					_progressBarStyle = new Style();
					_progressBarStyle.BackColor = System.Drawing.Color.FromArgb(0, 170, 0);
					_progressBarStyle.Height = Unit.Pixel(15);
					if (IsTrackingViewState)
						((IStateManager)_progressBarStyle).TrackViewState();
				}
				return _progressBarStyle;
			}
			set
			{
				_progressBarStyle = value;
			}
		}
		private Style _progressBarStyle;

		/// <summary>
		/// Gets the of the style of the upload progress bar's container.
		/// </summary>
		/// <value>
		/// A <see cref="T:System.Web.UI.WebControls.Style"/> that contains the custom style settings for the progress bar boundary defined in the .aspx file.
		/// </value>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
		[Category("Style")]
		public Style ProgressBarBoundaryStyle
		{
			get
			{
				// Lazy default: a 1px solid green border, 250px wide and 17px tall. That is two
				// pixels taller than the default bar, which leaves room for the bar's 1px margin
				// above and below.
				if (_progressBarBoundaryStyle == null)
				{
					_progressBarBoundaryStyle = new Style();
					_progressBarBoundaryStyle.BorderStyle = BorderStyle.Solid;
					_progressBarBoundaryStyle.BorderWidth = Unit.Pixel(1);
					_progressBarBoundaryStyle.BorderColor = System.Drawing.Color.FromArgb(0, 128, 0);
					_progressBarBoundaryStyle.Width = Unit.Pixel(250);
					_progressBarBoundaryStyle.Height = Unit.Pixel(17);
					if (IsTrackingViewState)
						((IStateManager)_progressBarBoundaryStyle).TrackViewState();
				}
				return _progressBarBoundaryStyle;
			}
			set
			{
				_progressBarBoundaryStyle = value;
			}
		}
		private Style _progressBarBoundaryStyle;

		#endregion
		
		#region Templates
		/// <summary>
		/// Container template for upload Information data.
		/// </summary>
		/// <example> 
		/// <code title="Example" description="Following code example demonstrates how to use the InfoTemplate property." lang="CS">
		/// &lt;mc:FileUploadProgress id="FileProgress" FileUploadControlID="FileUploadControl1" runat="server" InfoTemplate="InfoTemplate" WaitTemplate="WaitTemplate" ScriptPath="Scripts/" &gt;
		///		&lt;InfoTemplate&gt;
		///		&lt;table&gt;
		///			&lt;tr&gt;
		///				&lt;td align=right&gt;Uploading File: &lt;/td&gt;
		///				&lt;td&gt;
		///				&lt;%# UploadFileName%&gt;
		///				&lt;/td&gt;
		///			&lt;/tr&gt;
		///			&lt;tr&gt;
		///				&lt;td align=right&gt;Start Upload: &lt;/td&gt;
		///				&lt;td&gt;
		///				&lt;%# UploadStartUpload%&gt;
		///				&lt;/td&gt;
		///				</code>
		/// </example>
		[
		PersistenceModeAttribute(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(TemplateDefaultContainer)),
		Browsable(false)
		]
		public ITemplate InfoTemplate
		{
			get { return infoTemplate; }
			set { infoTemplate = value; }
		}

		/// <summary>
		/// Template for placing "Wait" text while other progress info will be update.
		/// Please, use java script to generate wait message. For example: 
		/// message = this.GetCurrentProgressPanel().GetMessage(MCFUP_Message.wait);
		/// </summary>
		/// <example> 
		/// <code title="Example" description="Following code example demonstrates how to use the WaitTemplate property." lang="CS">
		///		&lt;WaitTemplate&gt;
		///		&lt;table width=&quot;100%&gt;
		///		&lt;tr&gt;
		///			&lt;td align=&quot;center&gt;
		///			Wait for uploading start...
		///			&lt;/td&gt;
		///			&lt;/tr&gt;
		///		&lt;/table&gt;
		///		&lt;/WaitTemplate&gt;
		///				</code>
		/// </example>
		[
		PersistenceModeAttribute(PersistenceMode.InnerProperty),
		TemplateContainer(typeof(TemplateDefaultContainer)),
		Browsable(false)
		]
		public ITemplate WaitTemplate
		{
			get { return waitTemplate; }
			set { waitTemplate = value; }
		}
		#endregion
		#endregion

		/// <summary>
		/// Name of JS virable with value of percent of uploaded file.
		/// </summary>
		private string _percValue = string.Empty;

		/// <summary>
		/// ID of div in that wait template will be rendered.
		/// </summary>
		private string _divWait = string.Empty;
		
		/// <summary>
		/// ID of div, where we will show different progress information.
		/// </summary>
		private string _divProgress = string.Empty;

		/// <summary>
		/// ID of div, that enclose div with progress image (graphical bar).
		/// </summary>
		private string _divProgressContainer = string.Empty;

		/// <summary>
		/// ID of div with picture, that inside div with style "lineheight:1px"
		/// </summary>
		private string _divProgressBar = string.Empty;
		
		/// <summary>
		/// ID of div with upload's info. In this div will render info template.
		/// </summary>
		private string _divUploadInfo = string.Empty;

		public FileUploadProgress()
		{
		}

		#region OnInit
		/// <summary>
		/// OnInit
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e) 
		{
			base.OnInit (e);
			ClientScript.RegisterScript(Page, GetType(), ScriptPath, "64F654A0-BACA-4963-893F-340CA87E85FD", "fsc_uploadprogress.js");
		}
		#endregion

		/// <summary>
		/// Process client script settings
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// The linked upload control is resolved to its client ID here because the ID only
			// becomes final once the control tree is built. The client script needs it to tie this
			// panel to that control.
			if(FileUploadControlID != null)
				_fuControlClientID = CommonHelper.GetClientIdByServerId2(this, FileUploadControlID);

			string progressUid = "";
			string pathToHandler = "";
			// The handler URL is built only when the page was requested with a progressUid.
			// Otherwise an empty string is passed to the client, and the script has no server
			// endpoint to poll.
			if(this.Page.Request.QueryString["progressUid"] != null)
			{
				progressUid = this.Page.Request.QueryString["progressUid"].ToString();
				pathToHandler = "McFileUploaderResources.axd";
				pathToHandler = CommonHelper.GetAbsolutePath(pathToHandler);

				// The progressUid comes from the query string, so it is URL-encoded before being
				// appended to the handler URL.
				pathToHandler = pathToHandler + "?key=progress&progressUid=" + HttpUtility.UrlEncode(progressUid);
			}
			
			/// Generate ID for divs
			_percValue =  this.ClientID + "_percValue";
			_divWait = this.ClientID + "_divWait";
			_divProgress = this.ClientID + "_divProgress";
			_divProgressContainer = this.ClientID + "_divProgressContainer";
			_divProgressBar = this.ClientID + "_divProgressBar";
			_divUploadInfo = this.ClientID + "_divUploadInfo";
			
			// The eight arguments are positional for the client MCFUP_Control constructor, and
			// their order must match it. _divProgressContainer is not passed to it.
			string script = string.Format("MCFU_Array['{0}'] = new MCFUP_Control(\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\",\"{6}\",\"{7}\");",
				ClientID, _fuControlClientID, _percValue, _divWait, _divProgress, _divProgressBar, _divUploadInfo, pathToHandler);
			
			Mediachase.FileUploader.Web.Util.ClientScript.RegisterStartupScript(Page, GetType(), script, true);

			base.OnPreRender (e);
		}

		/// <summary>
		/// Create child control.
		/// </summary>
		protected override void CreateChildControls()
		{
			// The template containers are rebuilt from scratch, so a second call does not add
			// duplicate info or wait containers.
			Controls.Clear();
			
			TemplateDefaultContainer containerInfo = new TemplateDefaultContainer();
			CreateContainerChildControls(containerInfo, "info");
			Controls.Add(containerInfo);
            
			TemplateDefaultContainer containerWait = new TemplateDefaultContainer();
			CreateContainerChildControls(containerWait, "wait");
			Controls.Add(containerWait);
			
			base.CreateChildControls();
		}

		/// <summary>
		/// Create control child.
		/// </summary>
		/// <param name="container">Container.</param>
		/// <param name="sType">Type of container ('Info' | Wait).</param>
		protected virtual void CreateContainerChildControls(TemplateDefaultContainer container, string sType)
		{
			if (sType == "info")
			{
				// The ID is set here as well as in OnPreRender because child controls can be
				// created before PreRender runs. The span IDs below depend on it.
				_divUploadInfo = this.ClientID + "_divUploadInfo";
				if (InfoTemplate != null) 
				{
					// Each data-bound field becomes an empty span whose ID is the info div's ID
					// plus a fixed suffix. The client script fills these spans by ID, so the
					// suffixes must stay in step with it. For example, ClientID "P1" gives the
					// span "P1_divUploadInfo_UploadFileName".
					container.Attributes.Add("id", _divUploadInfo);
					container.Style.Add("display", "none");
					container.Style.Add("clear", "both");
					container.UploadFileName = "<span id='" + _divUploadInfo + "_UploadFileName'></span>";
					container.UploadBytesReceived = "<span id='" + _divUploadInfo + "_UploadBytesReceived'></span>";
					container.UploadBytesTotal = "<span id='" + _divUploadInfo + "_UploadBytesTotal'></span>";
					container.UploadEstimatedTime = "<span id='" + _divUploadInfo + "_UploadEstimatedTime'></span>";
					container.UploadTimeRemaining = "<span id='" + _divUploadInfo + "_UploadTimeRemaining'></span>";
					container.UploadResult = "<span id='" + _divUploadInfo + "_UploadResult'></span>";
					container.UploadStartUpload = "<span id='" + _divUploadInfo + "_UploadStartUpload'></span>";
					container.UploadEndUpload = "<span id='" + _divUploadInfo + "_UploadEndUpload'></span>";
					container.UploadLastModified = "<span id='" + _divUploadInfo + "_UploadLastModified'></span>";
					container.UploadErrorMessage = "<span id='" + _divUploadInfo + "_UploadErrorMessage'></span>";
					container.UploadProgress = "<span id='" + _divUploadInfo + "_UploadProgress'></span>";
					container.UploadTransferRate = "<span id='" + _divUploadInfo + "_UploadTransferRate'></span>";
					
					InfoTemplate.InstantiateIn(container);
					// DataBind is what resolves the <%# UploadFileName %> style expressions in the
					// template to the span markup set above. Without it the template renders no
					// placeholders.
					container.DataBind();
				}
				else
				{
					// Even without a template, a hidden div with the same ID is emitted, so the
					// client script can always find the info element.
					HtmlGenericControl div = new HtmlGenericControl("div");
					div.Attributes.Add("id", _divUploadInfo);
					div.Style.Add("display", "none");
					div.Style.Add("clear", "both");
					container.Controls.Add(div);
				}
			}
			else if (sType == "wait")
			{				
				_divWait = this.ClientID + "_divWait";
				if (WaitTemplate != null) 
				{
					// The wait template is not data-bound. Any wait message has to come from the
					// template's static content or from client script.
					container.Attributes.Add("id", _divWait);
					container.Style.Add("display", "none");
					WaitTemplate.InstantiateIn(container);
				}
				else
				{
					HtmlGenericControl div = new HtmlGenericControl("div");
					div.Attributes.Add("id", _divWait);
					div.Style.Add("display", "none");
					div.InnerHtml = "Wait for uploading start...";
					container.Controls.Add(div);
				}
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute("id", this.ClientID);
			// The client script raises the custom onMCFUstatechanged attribute to notify this
			// panel. The whole panel starts hidden and is shown by script.
			writer.AddAttribute("onMCFUstatechanged", "MCFUP_StateChangedHandler('" + ClientID + "');");
			writer.AddStyleAttribute("display", "none");
			base.AddAttributesToRender (writer);

			writer.RenderBeginTag("div");
			RenderContents (writer);
			writer.RenderEndTag();
		}

		/// <summary>
		/// Renders the control bits.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void RenderContents(HtmlTextWriter writer)
		{
			/// ***** Create div element for displaying percent of uploaded file.
			writer.AddAttribute("id", _percValue);
			// The percent div is written before the progress wrapper and floats left at 50px, so
			// the percentage text sits beside the bar.
			writer.AddStyleAttribute("float", "left");
			writer.AddStyleAttribute("width", "50px");
			writer.RenderBeginTag("div");
			writer.RenderEndTag();

			/// ***** Create div element with graphical image progress bar.
			/// Attention!: div with graphical image progress bar is enclosed with another div,
			/// because when progress value is zero, we want to display nothing. 
			/// Therefore, div with graphical image progress bar displays "display:none;".
			
			// Div element for displaying plain progress information.
			writer.AddAttribute("id", _divProgress);
			writer.AddStyleAttribute("display", "none");
			writer.RenderBeginTag("div");

			// Div element that enclose div with graphical image progress bar.
			writer.AddAttribute("id", _divProgressContainer);
			writer.AddStyleAttribute("float", "left");
			writer.AddStyleAttribute("text-align", "left");
			
			// The boundary style is applied to the outer container div. The bar style is applied
			// to the inner div, whose width the client script changes as the upload progresses.
			ProgressBarBoundaryStyle.AddAttributesToRender(writer);
			
			writer.RenderBeginTag("div");

			// Div element with graphical image progress bar.
			writer.AddAttribute("id", _divProgressBar);
			writer.AddStyleAttribute("margin", "1px");
			writer.AddStyleAttribute("display", "block");
			
			ProgressBarStyle.AddAttributesToRender(writer);
			writer.RenderBeginTag("div");
			writer.RenderEndTag();

			writer.RenderEndTag();
			writer.RenderEndTag();
			// This renders the info and wait template containers after the bar markup.
			base.RenderContents (writer);
		}
	}
}
