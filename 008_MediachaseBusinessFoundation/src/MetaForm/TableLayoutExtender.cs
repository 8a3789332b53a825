using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Collections;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Web.UI.HtmlControls;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using AjaxControlToolkit;
using System.Collections.Specialized;
using System.Web;

namespace Mediachase.BusinessFoundation.MetaForm
{
	[TargetControlType(typeof (SmartTableLayout))]
	[TargetControlType(typeof (TableLayout))]
	[TargetControlType(typeof (FormRenderer))]
	public class TableLayoutControlExtender : ExtenderControl, IPostBackDataHandler
	{
		#region Private members
		/// <summary>
		/// Filled in CreateChildControls; it stays empty if the child controls have not been
		/// created before the descriptors are built.
		/// </summary>
		private string _storageId = String.Empty;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the selected CSS class.
		/// </summary>
		/// <value>The selected CSS class.</value>
		public string SelectedCssClass
		{
			get
			{
				// Selected items get designTableLayoutItemSelected unless another class has been
				// set.
				if (ViewState["_SelectedCssClass"] != null)
					return ViewState["_SelectedCssClass"].ToString();
				else
					return "designTableLayoutItemSelected";
			}
			set { ViewState["_SelectedCssClass"] = value; }
		}

		/// <summary>
		/// Gets or sets the hover CSS class.
		/// </summary>
		/// <value>The hover CSS class.</value>
		public string HoverCssClass
		{
			get
			{
				if (ViewState["_HoverCssClass"] != null)
					return ViewState["_HoverCssClass"].ToString();
				else
					return String.Empty;
			}
			set { ViewState["_HoverCssClass"] = value; }
		}
		#endregion

		#region GetScriptDescriptors()
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			ScriptControlDescriptor descriptor;

			// Each supported target exposes its own TableContainer; the client script is attached
			// there rather than to the target's own element.
			if (targetControl is SmartTableLayout)
				descriptor = new ScriptControlDescriptor("Ibn.TableLayoutExtender", ((SmartTableLayout)targetControl).TableContainer);
			else if (targetControl is TableLayout)
				descriptor = new ScriptControlDescriptor("Ibn.TableLayoutExtender", ((TableLayout)targetControl).TableContainer);
			else
				descriptor = new ScriptControlDescriptor("Ibn.TableLayoutExtender", ((FormRenderer)targetControl).TableContainer);


			// Hover styling is sent only when a class is set, so the client keeps its own default
			// otherwise.
			if (!String.IsNullOrEmpty(HoverCssClass))
				descriptor.AddProperty("hoverCss", HoverCssClass);

			descriptor.AddProperty("selectedCss", SelectedCssClass);
			// Passed as an element reference so the client script can write the layout into the
			// hidden field on the page.
			descriptor.AddElementProperty("storage", _storageId);

			return new ScriptDescriptor[] { descriptor };
		}
		#endregion


		#region GetScriptReferences()
		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();
			reference.Path = Page.ClientScript.GetWebResourceUrl(GetType(), "Mediachase.BusinessFoundation.MetaForm.TableLayoutExtender.js");

			return new ScriptReference[] { reference };
		}
		#endregion

		#region CreateChildControls()
		protected override void CreateChildControls()
		{
			HiddenField hfStorage = new HiddenField();
			// The field's ID is taken from this control's ID, so its ClientID stays the same
			// across postbacks.
			hfStorage.ID = ID + "_Storage";
			Controls.Add(hfStorage);
			this._storageId = hfStorage.ClientID;
		}
		#endregion

		#region OnLoad()
		protected override void OnLoad(EventArgs e)
		{
			if (Page.IsPostBack)
			{
				// Creates the hidden field early on postback so its posted value is loaded into
				// it.
				EnsureChildControls();
			}
			base.OnLoad(e);
		}
		#endregion

		#region OnPreRender()
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		}
		#endregion

		#region LoadPostData()
		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// Always reports changed data without reading postCollection.
			return true;
		}
		#endregion

		#region RaisePostDataChangedEvent()
		public void RaisePostDataChangedEvent()
		{
		}
		#endregion
	}



	/// <summary>
	/// Default template for the header of a table layout item.
	/// </summary>
	public class TableLayoutHeaderDefaultTemplate : ITemplate, INamingContainer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TableLayoutHeaderDefaultTemplate"/> class.
		/// </summary>
		public TableLayoutHeaderDefaultTemplate()
		{
		}

		#region ITemplate Members
		/// <summary>
		/// When implemented by a class, defines the <see cref="T:System.Web.UI.Control"/> object that child controls and templates belong to. These child controls are in turn defined within an inline template.
		/// </summary>
		/// <param name="container">The <see cref="T:System.Web.UI.Control"/> object to populate with child controls.</param>
		public void InstantiateIn(Control container)
		{
			HtmlGenericControl div = new HtmlGenericControl("div");
			div.DataBinding += new EventHandler(div_DataBinding);
			container.Controls.Add(div);
		}

		private void div_DataBinding(object sender, EventArgs e)
		{
			HtmlGenericControl div = (HtmlGenericControl)sender;
			// Binds only inside a data item container; the Title is written HTML-encoded.
			if (div.NamingContainer is IDataItemContainer)
			{
				IDataItemContainer container = (IDataItemContainer)div.NamingContainer;
				div.InnerHtml = HttpUtility.HtmlEncode(DataBinder.Eval(container.DataItem, "Title").ToString());
			}
		}

		#endregion
	}

	/// <summary>
	/// Designer template for the header of a table layout item.
	/// </summary>
	public class TableLayoutHeaderDesignerTemplate : ITemplate, INamingContainer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TableLayoutHeaderDesignerTemplate"/> class.
		/// </summary>
		public TableLayoutHeaderDesignerTemplate()
		{
		}

		#region ITemplate Members

		/// <summary>
		/// When implemented by a class, defines the <see cref="T:System.Web.UI.Control"/> object that child controls and templates belong to. These child controls are in turn defined within an inline template.
		/// </summary>
		/// <param name="container">The <see cref="T:System.Web.UI.Control"/> object to populate with child controls.</param>
		public void InstantiateIn(Control container)
		{
			HtmlGenericControl div = new HtmlGenericControl("div");
			div.DataBinding += new EventHandler(div_DataBinding);
			container.Controls.Add(div);
			div.Style.Add("color", "#aeaeae");
		}

		private void div_DataBinding(object sender, EventArgs e)
		{
			HtmlGenericControl div = (HtmlGenericControl)sender;
			if (div.NamingContainer is IDataItemContainer)
			{
				IDataItemContainer container = (IDataItemContainer)div.NamingContainer;
				// An empty Title is shown as "<No title>"; otherwise the title is shown inside
				// angle brackets, which are written as HTML entities.
				if (String.IsNullOrEmpty(DataBinder.Eval(container.DataItem, "Title").ToString()))
				{
					div.InnerHtml = "&lt;No title&gt;";
				}
				else
				{
					div.InnerHtml = String.Format("&lt;{0}&gt;", HttpUtility.HtmlEncode(DataBinder.Eval(container.DataItem, "Title").ToString()));
				}
			}
		}

		#endregion
	}
}
