/*
 * Sets up a client-side header behavior, Mediachase.GridViewHeaderBehavior, for the target grid
 * control. Layout and state settings are passed to it through a script descriptor. Scalar settings
 * live in ViewState, each with its own default when unset. StyleInfo and ColumnsInfo are plain
 * fields and must be assigned on every request before GetScriptDescriptors runs. Render emits this
 * extender's own div, and the descriptor hands that div to the behavior as divResizeProxy.
 * OnPreRender records in Page.Items that an enabled extender is on the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using AjaxControlToolkit;
using System.ComponentModel;
using System.Web.Script.Serialization;
using System.Globalization;

namespace Mediachase.BusinessFoundation
{
	[TargetControlType(typeof(Control))]
	[ToolboxItem("System.Web.UI.Design.WebControlToolboxItem, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class GridViewHeaderExtender : ExtenderControlBase
	{

		/// <summary>
		/// Not kept in ViewState; it starts as null on each request until a caller assigns it.
		/// </summary>
		public GridStylesInfo StyleInfo
		{
			get { return _styleInfo; }
			set { _styleInfo = value; }
		}

		[DefaultValue("")]
		[Description("CSS class to apply to the GridView wrapper div element. Example of a wrapper div style: .WrapperDiv {width:800px;height:400px;border: 1px solid black;}")]
		public string WrapperDivCssClass
		{
			get
			{
				if (ViewState["_WrapperDivCssClass"] == null)
					return string.Empty;
				else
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
		/// Lazily created and not persisted, so columns must be added again on every request.
		/// </summary>
		public List<GridViewColumnInfo> ColumnsInfo
		{
			get
			{
				if (_columnsInfo == null)
				{
					_columnsInfo = new List<GridViewColumnInfo>();
				}
				return _columnsInfo;
			}
		}

		public bool IsEmpty
		{
			get
			{
				// The stored bool round-trips through ToString, giving "True" or "False", which
				// Convert.ToBoolean parses back. Unset means false.
				if (ViewState["__IsEmpty"] != null && Convert.ToBoolean(ViewState["__IsEmpty"].ToString()))
					return true;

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
				// Unset returns -1, unlike PaddingWidth, which defaults to 0. Parsing uses the
				// invariant culture to match how the number was stored.
				if (ViewState["__BottomHeight"] != null)
					return Convert.ToInt32(ViewState["__BottomHeight"].ToString(), CultureInfo.InvariantCulture);
				else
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
				else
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
				else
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
				if (ViewState["__GetCssFromColumn"] != null && Convert.ToBoolean(ViewState["__GetCssFromColumn"].ToString()))
					return true;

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
				if (ViewState["__DashboardMode"] != null && Convert.ToBoolean(ViewState["__DashboardMode"].ToString()))
					return true;

				return false;
			}

			set
			{
				ViewState["__DashboardMode"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [layout resize enable].
		/// </summary>
		/// <value><c>true</c> if [layout resize enable]; otherwise, <c>false</c>.</value>
		public bool LayoutResizeEnable
		{
			get
			{
				// Unlike the other flags here, an unset value counts as true, so layout resizing
				// is on unless it is explicitly set to false.
				if (ViewState["__layoutResizeEnable"] == null || Convert.ToBoolean(ViewState["__layoutResizeEnable"].ToString()))
					return true;

				return false;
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
				if (ViewState["__PercentWidth"] != null && Convert.ToBoolean(ViewState["__PercentWidth"].ToString()))
					return true;

				return false;
			}

			set
			{
				ViewState["__PercentWidth"] = value;
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);

			// The key is written once per page request, so several extenders on one page leave a
			// single flag. A disabled extender does not set it.
			if (Enabled && !this.Page.Items.Contains("GridViewHeaderStyles"))
			{
				// Add to the Page.Items collection a flag that indicates that this
				// extender is present on the page.
				this.Page.Items["GridViewHeaderStyles"] = true;
			}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID);
			// Overflow is written with the literal value "none", and the div id matches the
			// divResizeProxy element property.
			writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "none");
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
			base.Render(writer);
			writer.RenderEndTag();
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference scriptReference = new ScriptReference();
			scriptReference.Path = Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.Grid.GridViewHeaderBehavior.js");

			return new ScriptReference[] { scriptReference };
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The behavior attaches to the target control's element, not to this extender's div.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Mediachase.GridViewHeaderBehavior",
				targetControl.ClientID);

			// The value "debug" makes the method return null instead of a descriptor, so no
			// properties are sent.
			if (ServicePath == "debug")
				return null;

			descriptor.AddElementProperty("divResizeProxy", this.ClientID);
			// StyleInfo and ColumnsInfo go through UtilHelper.JsonSerialize and reach the client
			// as strings. All other values are added as they are.
			descriptor.AddProperty("gridStyleInfo", UtilHelper.JsonSerialize(StyleInfo));
			descriptor.AddProperty("servicePath", ServicePath);
			descriptor.AddProperty("contextKey", ContextKey);
			descriptor.AddProperty("isEmpty", IsEmpty);
			descriptor.AddProperty("getCssFromColumn", GetCssFromColumn);
			descriptor.AddProperty("dashboardMode", DashboardMode);
			descriptor.AddProperty("headerHeight", HeaderHeight);
			descriptor.AddProperty("bottomHeight", BottomHeight);
			descriptor.AddProperty("columnsInfo", UtilHelper.JsonSerialize(ColumnsInfo));
			descriptor.AddProperty("paddingWidth", PaddingWidth);
			descriptor.AddProperty("percentWidth", PercentWidth);
			descriptor.AddProperty("layoutResizeEnable", LayoutResizeEnable);

			return new ScriptDescriptor[] { descriptor };
		}

		private GridStylesInfo _styleInfo = null;
		private List<GridViewColumnInfo> _columnsInfo = null;
	}
}
