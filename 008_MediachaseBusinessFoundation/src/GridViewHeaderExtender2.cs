/*
 * Wraps a target control in a fixed-height, relatively positioned div, hosts a templated scrolling
 * content container inside it, and passes its settings to a client-side behavior script. Most
 * settings live in ViewState and return a default when unset, while StyleInfo and ColumnsInfo are
 * plain fields that are serialized to JSON for the client. The content container is created on
 * first need by OnInit, by the ContentTemplateContainer getter or by the ContentTemplate setter,
 * and is then added to Controls. When ServicePath equals "debug", Render writes nothing and
 * GetScriptDescriptors returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace Mediachase.BusinessFoundation
{
	[TargetControlType(typeof(Control))]
	public class GridViewHeaderExtender2 : ExtenderControlBase
	{
		/// <summary>
		/// Held in a plain field rather than ViewState, so it lasts only for the current request
		/// and must be set again before GetScriptDescriptors runs on each request.
		/// </summary>
		private GridStylesInfo _styleInfo;
		public GridStylesInfo StyleInfo
		{
			get
			{
				return this._styleInfo;
			}
			set
			{
				this._styleInfo = value;
			}
		}

		[Description("CSS class to apply to the GridView wrapper div element. Example of a wrapper div style: .WrapperDiv {width:800px;height:400px;border: 1px solid black;}")]
		[DefaultValue("")]
		public string WrapperDivCssClass
		{
			get
			{
				// An unset class reads back as an empty string, never null.
				if (ViewState["_WrapperDivCssClass"] == null)
					return string.Empty;
				return ViewState["_WrapperDivCssClass"].ToString();
			}
			set
			{
				ViewState["_WrapperDivCssClass"] = value;
			}
		}

		public string ContextKey
		{
			get
			{
				if (ViewState["__ContextKey"] != null)
					return ViewState["__ContextKey"].ToString();
				return String.Empty;
			}
			set
			{
				ViewState["__ContextKey"] = value;
			}
		}

		public string ServicePath
		{
			get
			{
				if (ViewState["__ServicePath"] != null)
					return ViewState["__ServicePath"].ToString();
				return String.Empty;
			}
			set
			{
				ViewState["__ServicePath"] = value;
			}
		}

		/// <summary>
		/// Created empty on first read and not kept in ViewState, so columns must be refilled on
		/// every request before they are serialized for the client.
		/// </summary>
		private List<GridViewColumnInfo> _columnsInfo;

		public List<GridViewColumnInfo> ColumnsInfo
		{
			get
			{
				if (_columnsInfo == null)
					_columnsInfo = new List<GridViewColumnInfo>();
				return _columnsInfo;
			}
		}
		public bool IsEmpty
		{
			get
			{
				// The value is stored as a bool and read back through its string form; unset means
				// false.
				if (ViewState["__IsEmpty"] != null)
					return Convert.ToBoolean(ViewState["__IsEmpty"].ToString());
				return false;
			}
			set
			{
				ViewState["__IsEmpty"] = value;
			}
		}
		public int BottomHeight
		{
			get
			{
				// Both heights read as -1 when unset, and that -1 is passed unchanged to the
				// client behavior.
				if (ViewState["__BottomHeight"] != null)
					return Convert.ToInt32(ViewState["__BottomHeight"].ToString(), CultureInfo.InvariantCulture);
				return -1;
			}
			set
			{
				ViewState["__BottomHeight"] = value;
			}
		}
		public int HeaderHeight
		{
			get
			{
				if (ViewState["__HeaderHeight"] != null)
					return Convert.ToInt32(ViewState["__HeaderHeight"].ToString(), CultureInfo.InvariantCulture);
				return -1;
			}
			set
			{
				ViewState["__HeaderHeight"] = value;
			}
		}

		public int PaddingWidth
		{
			get
			{
				if (ViewState["__PaddingWidth"] != null)
					return Convert.ToInt32(ViewState["__PaddingWidth"].ToString(), CultureInfo.InvariantCulture);
				return 0;
			}
			set
			{
				ViewState["__PaddingWidth"] = value;
			}
		}
		public bool GetCssFromColumn
		{
			get
			{
				if (ViewState["__GetCssFromColumn"] != null)
					return Convert.ToBoolean(ViewState["__GetCssFromColumn"].ToString());
				return false;
			}
			set
			{
				ViewState["__GetCssFromColumn"] = value;
			}
		}

		public bool DashboardMode
		{
			get
			{
				if (ViewState["__DashboardMode"] != null)
					return Convert.ToBoolean(ViewState["__DashboardMode"].ToString());
				return false;
			}
			set
			{
				ViewState["__DashboardMode"] = value;
			}
		}

		public bool LayoutResizeEnable
		{
			get
			{
				if (ViewState["__layoutResizeEnable"] != null)
					return Convert.ToBoolean(ViewState["__layoutResizeEnable"].ToString());

				// Unlike the other flags, layout resizing is on by default when nothing was
				// stored.
				return true;
			}
			set
			{
				ViewState["__layoutResizeEnable"] = value;
			}
		}

		public bool PercentWidth
		{
			get
			{
				if (ViewState["__PercentWidth"] != null)
					return Convert.ToBoolean(ViewState["__PercentWidth"].ToString());
				return false;
			}
			set
			{
				ViewState["__PercentWidth"] = value;
			}
		}

		private ITemplate _contentTemplate;

		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Browsable(false)]
		[TemplateInstance(TemplateInstance.Single)]
		public ITemplate ContentTemplate
		{
			get { return _contentTemplate; }
			set 
			{
				_contentTemplate = value;
				// Assigning a non-null template instantiates it at once, so its controls exist
				// before later lifecycle stages; assigning null leaves any existing content in
				// place.
				if (_contentTemplate != null)
				{
					CreateContents();
				}
			}
		}

		private Control _contentTemplateContainer;
		[Browsable(false)]
		public Control ContentTemplateContainer
		{
			get
			{
				// The first read builds the container and adds it to Controls, so callers can add
				// children without waiting for OnInit.
				if (_contentTemplateContainer == null)
				{
					_contentTemplateContainer = CreateContentTemplateContainer();
					AddContentTemplateContainer();
				}
				return _contentTemplateContainer;
			}
		}

		private ControlCollection ChildControls
		{
			get { return Controls; }
		}

		private void AddContentTemplateContainer()
		{
			ChildControls.Add(_contentTemplateContainer);
		}

		internal void ClearContent()
		{
			// Reading the property here creates a container if none exists; resetting the field
			// afterwards makes the next access build a fresh one.
			ContentTemplateContainer.Controls.Clear();
			_contentTemplateContainer = null;
		}

		private void CreateContents()
		{
			// In design mode old content is dropped first, so the template is instantiated into a
			// newly built container.
			if (DesignMode)
			{
				ClearContent();
			}

			if (_contentTemplateContainer == null)
			{
				_contentTemplateContainer = CreateContentTemplateContainer();
				if (_contentTemplate != null)
				{
					_contentTemplate.InstantiateIn(_contentTemplateContainer);
				}
				AddContentTemplateContainer();
			}
			else
			{
				// A container already built, for example by OnInit, just receives the template
				// contents and is not added to Controls a second time.
				if (_contentTemplate != null)
				{
					_contentTemplate.InstantiateIn(_contentTemplateContainer);
				}
			}
		}

		/// <summary>
		/// The default container is an absolutely positioned, scrolling 600px-high div inset 5px
		/// from the right; an override must return a WebControl when DashboardMode is on, because
		/// OnPreRender casts it.
		/// </summary>
		protected virtual Control CreateContentTemplateContainer()
		{
			WebControl wc = new WebControl(HtmlTextWriterTag.Div);
			wc.Style.Add(HtmlTextWriterStyle.Position, "absolute");
			wc.Style.Add(HtmlTextWriterStyle.Overflow, "scroll");
			wc.Style.Add("right", "5px");
			wc.Style.Add("left", "0px");
			wc.Style.Add("border", "solid 1px #6B92CE");
			wc.Style.Add(HtmlTextWriterStyle.Height, "600px");

			return wc;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Guarantees a container exists even when no template was assigned, so child controls
			// have a parent during the rest of the lifecycle.
			if (_contentTemplateContainer == null)
			{
				_contentTemplateContainer = CreateContentTemplateContainer();
				AddContentTemplateContainer();
			}
		}


		/// <summary>
		/// Handles the PreRender event of the ScriptControl control.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
		/// <remarks>
		/// This method notifies the ASP.NET AJAX framework that a control is about to render.
		/// Controls can override the OnPreRender method to perform last-minute tasks.
		/// </remarks>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Enabled)
			{
				// The page-wide flag is set only once per request, no matter how many enabled
				// extenders are on the page.
				if (!Page.Items.Contains("GridViewHeaderStyles"))
					Page.Items["GridViewHeaderStyles"] = true;
			}

			// The container starts hidden in dashboard mode; the same flag is also sent to the
			// client as dashboardMode.
			if (DashboardMode)
			{
				((WebControl)_contentTemplateContainer).Style.Add("visibility", "hidden");
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			// With ServicePath "debug" neither the wrapper div nor the base rendering is written.
			if (ServicePath != "debug")
			{
				// The wrapper div carries this extender's ClientID, which GetScriptDescriptors
				// passes to the behavior as the divResizeProxy element.
				writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
				writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "none");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Height, "600px");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Width, "100%");
				writer.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
				writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, "White");
				writer.AddAttribute(HtmlTextWriterAttribute.Class, "GridExternalWrapper");
				writer.RenderBeginTag(HtmlTextWriterTag.Div);
				base.Render(writer);
				writer.RenderEndTag();
			}
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();
			// The script is an embedded web resource resolved against the runtime type, so a
			// subclass looks in its own assembly.
			reference.Path = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.Grid.GridViewHeaderBehavior2.js");
			return new[] { reference };
		}
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The behavior binds to the target control's client element, while the wrapper div is
			// supplied separately as a property.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Mediachase.GridViewHeaderBehavior2", targetControl.ClientID);

			
			if (ServicePath != "debug")
			{
				descriptor.AddElementProperty("divResizeProxy", this.ClientID);
				// Complex objects are sent as JSON strings produced by UtilHelper, while the
				// scalar settings are sent as plain values.
				descriptor.AddProperty("gridStyleInfo", UtilHelper.JsonSerialize<GridStylesInfo>(this.StyleInfo));
				descriptor.AddProperty("servicePath", ServicePath);
				descriptor.AddProperty("contextKey", ContextKey);
				descriptor.AddProperty("isEmpty", this.IsEmpty);
				descriptor.AddProperty("getCssFromColumn", this.GetCssFromColumn);
				descriptor.AddProperty("dashboardMode", this.DashboardMode);
				descriptor.AddProperty("headerHeight", this.HeaderHeight);
				descriptor.AddProperty("bottomHeight", this.BottomHeight);
				descriptor.AddProperty("columnsInfo", UtilHelper.JsonSerialize< List<GridViewColumnInfo>>(ColumnsInfo));
				descriptor.AddProperty("paddingWidth", this.PaddingWidth);
				descriptor.AddProperty("percentWidth", this.PercentWidth);
				descriptor.AddProperty("layoutResizeEnable", this.LayoutResizeEnable);
				return new[] { descriptor };
			}

			// In "debug" mode no descriptor is returned, so no client behavior is created for the
			// target.
			return null;
		}
	}
}
