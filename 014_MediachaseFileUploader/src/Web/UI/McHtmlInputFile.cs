using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Reflection;
using Mediachase.FileUploader.Web.UI.Design;
using Mediachase.FileUploader.Web.Util;

namespace Mediachase.FileUploader.Web.UI
{
	/// <summary>
	/// Represents a server-side file-upload control for use in a form. Provides programmatic access to the file being uploaded.
	/// </summary>
	/// <example> 
	/// <code title="Example" description="Following code example demonstrates how to use the McHtmlInputFile Web Server control." lang="CS">
	///	this.myFile.MultiFileUpload = true;
	///	this.myFile.MultiFileCount = 5;
	///	</code>
	/// </example>
	[
		ValidationProperty("Value"),
		ToolboxBitmap(typeof(McHttpModule), "mchtmlinputfile.bmp"),
		Designer(typeof(McHtmlInputFileDesigner)),
		ToolboxData("<{0}:McHtmlInputFile runat=server></{0}:McHtmlInputFile>"),
	]
	public class McHtmlInputFile : WebControl, IPostBackDataHandler
	{

		/// <summary>
		/// The form field name for the per-form GUID. Render writes it at most once per request.
		/// </summary>
		internal const string MediachaseFormUniqueID = "__MEDIACHASE_FORM_UNIQUEID";

		private McHttpPostedFile[] _postedFiles;

		public McHtmlInputFile() : base("input")
		{
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new EventHandler(Page_Load);
		}

		/// <summary>
		/// Built at most once per request and only on postback. On a first GET, _postedFiles stays
		/// null, so PostedFiles returns null rather than an empty array.
		/// </summary>
		private void InitMcHttpPostedFile()
		{
			// Crearte FileMultiFile Array
			if ((Page != null) && Page.IsPostBack && (_postedFiles == null))
			{
				ArrayList al = new ArrayList();
				for (int i = 0; i < Page.Request.Files.Count; i++)
				{
					// All inputs rendered by this control share one name (its ClientID), so a
					// multi-file input yields several entries under that key. Entries with an
					// empty file name, from slots left unselected, are skipped.
					if (Page.Request.Files.GetKey(i) == RenderedNameAttribute &&
						Page.Request.Files[i].FileName != "")
					{
						McHttpPostedFile pfile = new McHttpPostedFile(Page.Request.Files[i]);
						al.Add(pfile);
					}
				}
				// Fill array
				_postedFiles = (McHttpPostedFile[])al.ToArray(typeof(McHttpPostedFile));
			}
		}

		private void Page_Load(object sender, EventArgs e)
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public virtual string RenderedNameAttribute
		{
			get { return ClientID; }
		}

		protected override bool ViewStateIgnoresCase
		{
			get { return true; }
		}

		protected override ControlCollection CreateControlCollection()
		{
			return new EmptyControlCollection(this);
		}

		/// <summary>
		/// Provides access to the file being uploaded. No properties are settable.
		/// </summary>
		/// <example>
		/// <code title="Example" description="Following code example demonstrates how to use the PostedFile property." lang="CS">
		/// if(this.myFile.PostedFile != null)
		/// {
		///     fileName = this.myFile.PostedFile.FileName;
		/// }
		/// </code>
		/// </example>
		[
		Category("Default"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false),
		Description("Gets access to the uploaded file specified by a client.")
		]
		public McHttpPostedFile PostedFile
		{
			get
			{
				// Create files array
				if (_postedFiles == null)
				{
					InitMcHttpPostedFile();
				}
				// Only the first of several posted files is returned. Use PostedFiles to get all
				// of them.
				return ((_postedFiles == null || _postedFiles.Length == 0) ? null : _postedFiles[0]);
			}
		}

		/// <summary>
		/// Gets or sets the comma-separated list of MIME encodings used to constrain the file types the user can select.
		/// </summary>
		[Category("Behavior"), Bindable(true), DefaultValue(""), Description("A comma-separated list of MIME encodings used to constrain the file types the user can select.")]
		public string Accept
		{
			get
			{
				string s = Attributes["accept"];
				if(s == null)
				{
					return "";
				}
				return s;
			}
			set
			{
				// The value is already a string, so this ToString overload adds no formatting. A
				// null value throws here.
				Attributes["accept"] = value.ToString(NumberFormatInfo.InvariantInfo);
			}
		}

		/// <summary>
		/// Gets or sets the maximum length of the file path for the uploaded file.
		/// </summary>
		[Category("Behavior"), Bindable(true), DefaultValue(""), Description("The maximum length of the file path for the file to upload from the client computer.")]
		public int MaxLength
		{
			get
			{
				string s = Attributes["maxlength"];
				if(s == null)
				{
					return -1;
				}
				// Returns -1 when the attribute is absent. A non-numeric attribute value throws
				// FormatException.
				return int.Parse(s, CultureInfo.InvariantCulture);
			}
			set
			{
				Attributes["maxlength"] = value.ToString(NumberFormatInfo.InvariantInfo);
			}
		}

		/// <summary>
		/// Gets or sets the width of the text box in which the file path is entered.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Description("The width of the text box in which the file path is entered.")]
		public int Size
		{
			get
			{
				string s = Attributes["size"];
				if(s == null)
				{
					return -1;
				}
				return int.Parse(s);
			}
			set
			{
				Attributes["size"] = value.ToString(NumberFormatInfo.InvariantInfo);
			}
		}

		#region Render
		protected override void AddAttributesToRender(HtmlTextWriter writer)
		{
			if (Page != null)
			{
				Page.VerifyRenderingInServerForm(this);
			}
			// The type and name are forced at render time, so anything a page sets in Attributes
			// for these is overwritten. The name must equal RenderedNameAttribute, or
			// InitMcHttpPostedFile finds no files.
			Attributes["type"] = "file";
			Attributes["name"] = RenderedNameAttribute;
			base.AddAttributesToRender(writer);
		}

		private bool IsDesignMode()
		{
			if (Site != null)
			{
				return Site.DesignMode;
			}
			// With no Site, the code walks the call stack looking for a ControlDesigner frame, to
			// detect rendering inside a designer that does not site the control.
			StackTrace trace = new StackTrace();
			int lastFrame = trace.FrameCount - 1;
			for (int i = 0; i < lastFrame; i++)
			{
				Type declaringType = trace.GetFrame(i).GetMethod().DeclaringType;
				if (typeof(ControlDesigner).IsAssignableFrom(declaringType))
				{
					return true;
				}
			}
			return false;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (!IsDesignMode())
			{
				// The flag lives in Context.Items, so when several file inputs are on one page the
				// hidden form GUID is written only once per request.
				if (Context.Items["__wasFormIDRender"] == null)
				{
					Context.Items["__wasFormIDRender"] = false;
				}

				if (!(bool)Context.Items["__wasFormIDRender"])
				{
					writer.WriteBeginTag("input");
					writer.WriteAttribute("type", "hidden");
					writer.WriteAttribute("value", Guid.NewGuid().ToString());
					writer.WriteAttribute("name", McHtmlInputFile.MediachaseFormUniqueID);
					writer.Write(" /");
					writer.Write('>');

					Context.Items["__wasFormIDRender"] = true;
				}
			}
			base.Render(writer);
		}
		#endregion

		[Bindable(true), DefaultValue(""), Category("Appearance"), Description("The full path of the file on the client's computer.")]
		public virtual string Value
		{
			get
			{
				if (PostedFile != null)
				{
					return PostedFile.FileName;
				}
				return string.Empty;
			}
			set
			{
				throw new NotSupportedException("Value Set Not Supported"); // Can't Set readonly value
			}
		}

		void IPostBackDataHandler.RaisePostDataChangedEvent()
		{
		}

		bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
		{
			return false;
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			//Render Nothing!!!
		}

		protected override void CreateChildControls()
		{
		}

		protected override void OnPreRender(EventArgs e)
		{
			if (MultiFileUpload)
			{
				if (Separator == null)
					Mediachase.FileUploader.Web.Util.ClientScript.RegisterMultiUpload(this, "<BR/>", MultiFileCount);
				else
					Mediachase.FileUploader.Web.Util.ClientScript.RegisterMultiUpload(this, Separator, MultiFileCount);
			}

			base.OnPreRender (e);
			// This runs after base.OnPreRender so that the form exists in the tree. Without
			// multipart encoding, the browser posts only file names and Request.Files stays empty.
			PatchFormEnctypeWithMultipartFormData();
		}

		/// <summary>
		/// Depth-first search that patches only the first HtmlForm found and then stops.
		/// </summary>
		private bool PatchFormEnctypeWithMultipartFormData(ControlCollection controls)
		{
			foreach (Control c in controls)
			{
				// NOTE: HTML form must be runat=server!
				if (c is HtmlForm)
				{
					((HtmlForm)c).Enctype = "multipart/form-data";
					return true;
				}
				else if (c.HasControls())
				{
					if (PatchFormEnctypeWithMultipartFormData(c.Controls))
					{
						return true;
					}
				}
			}
			return false;
		}

		private void PatchFormEnctypeWithMultipartFormData()
		{
			bool success = false;
			try
			{
				// NOTE: HTML form must be runat=server!
				// Look at PRE_RENDER stage.
				success = PatchFormEnctypeWithMultipartFormData(Page.Controls);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex);
			}
			if (!success)
			{
				// NOTE: HTML form must be runat=server!
				// Look at PRE_RENDER stage.
				try
				{
					// Fallback when the form cannot be found in the control tree: the code reads
					// the page's non-public _form field through reflection, walking up the base
					// types until a type declares it.
					BindingFlags BindingFlagsForm = BindingFlags.NonPublic | BindingFlags.Instance;
					Type t = Page.GetType();
					while (t.GetField("_form", BindingFlagsForm) == null)
					{
						if (t != null)
						{
							t = t.BaseType;
						}
						else
						{
							break;
						}
					}
					if (t != null)
					{
						HtmlForm _form = t.GetField("_form", BindingFlagsForm).GetValue(Page) as HtmlForm;
						if (_form != null)
						{
							_form.Enctype = "multipart/form-data";
						}
					}
				}
				catch (Exception ex)
				{
					Trace.WriteLine(ex);
				}
			}
		}

		#region Properties that related to multi-file upload
		public virtual bool HasFile
		{
			// False on a first GET, where PostedFiles is null, and false when every file slot was
			// left empty.
			get { return PostedFiles != null && PostedFiles.Length > 0; }
		}

		/// <summary>
		/// Interface for getting access to selected file for upload on client.
		/// </summary>
		/// <value>An array of objects that implement the <see cref="McHttpPostedFile"/> interface.</value>
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public McHttpPostedFile[] PostedFiles
		{
			get
			{
				// Create files array
				if (_postedFiles == null)
				{
					InitMcHttpPostedFile();
				}
				return (_postedFiles);
			}
		}
		#endregion

		#region Protected Properties/Varibles part of the Mc functionality
		/// <summary>
		/// Used to render the multi-file code.
		/// </summary>
		/// <value>true if enable mutlifile upload and false if apposite.</value>
		[DefaultValue(false)]
		[Category("Behavior")]
		[Bindable(true)]
		[Description("A multi-file upload ability.")]
		public bool MultiFileUpload {
			get {
				return _MultiFileUpload;
			}
			set {
				_MultiFileUpload = value;
			}
		}
		private bool _MultiFileUpload;

		/// <summary>
		/// Used to select max count of file.
		/// </summary>
		[DefaultValue(0)]
		[Category("Behavior")]
		[Bindable(true)]
		[Description("A multi-file count.")]
		public int MultiFileCount {
			get {
				return _MultiFileCount;
			}
			set {
				_MultiFileCount = value;
			}
		}
		/// <summary>
		/// The value is passed unchanged to RegisterMultiUpload. Its meaning at 0, the default,
		/// depends on that method.
		/// </summary>
		private int _MultiFileCount;

		/// <summary>
		/// Used to add a separator between all instances of the control when it is rendered.
		/// </summary>
		[DefaultValue("<BR/>")]
		[Category("Behavior")]
		[Bindable(true)]
		[Description("The separator between file input.")]
		public string Separator {
			get {
				return _separator;
			}
			set {
				_separator = value;
			}
		}
		/// <summary>
		/// A Separator set to null falls back to "&lt;BR/&gt;" in OnPreRender.
		/// </summary>
		private string _separator = "<BR/>"; 
		#endregion
	}
}
