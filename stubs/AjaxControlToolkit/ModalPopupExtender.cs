// Stand-in for AjaxControlToolkit.ModalPopupExtender: shows a panel as a modal popup over the page.
using System.Collections.Generic;
using System.Web.UI;

[assembly: WebResource("AjaxControlToolkit.ModalPopupBehavior.js", "text/javascript")]

namespace AjaxControlToolkit
{
	/// <summary>
	/// Hands the popup settings to the client behaviour "AjaxControlToolkit.ModalPopupBehavior"
	/// (ModalPopupBehavior.js, a web resource of this assembly) bound to the target control.
	/// </summary>
	[TargetControlType(typeof(Control))]
	public class ModalPopupExtender : ExtenderControlBase
	{
		/// <summary>Gets or sets the ID of the control shown as the popup.</summary>
		public string PopupControlID
		{
			get { return (string)ViewState["PopupControlID"] ?? string.Empty; }
			set { ViewState["PopupControlID"] = value; }
		}

		/// <summary>Gets or sets the CSS class of the page-covering background.</summary>
		public string BackgroundCssClass
		{
			get { return (string)ViewState["BackgroundCssClass"] ?? string.Empty; }
			set { ViewState["BackgroundCssClass"] = value; }
		}

		/// <summary>Gets or sets whether the popup has a drop shadow.</summary>
		public bool DropShadow
		{
			get { return ViewState["DropShadow"] != null && (bool)ViewState["DropShadow"]; }
			set { ViewState["DropShadow"] = value; }
		}

		/// <summary>Gets or sets the popup's left position in pixels (-1 centres it).</summary>
		public int X
		{
			get { return ViewState["X"] == null ? -1 : (int)ViewState["X"]; }
			set { ViewState["X"] = value; }
		}

		/// <summary>Gets or sets the popup's top position in pixels (-1 centres it).</summary>
		public int Y
		{
			get { return ViewState["Y"] == null ? -1 : (int)ViewState["Y"]; }
			set { ViewState["Y"] = value; }
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			ScriptBehaviorDescriptor descriptor = new ScriptBehaviorDescriptor("AjaxControlToolkit.ModalPopupBehavior", targetControl.ClientID);
			descriptor.ID = this.ClientID;
			Control popup = this.NamingContainer.FindControl(PopupControlID);
			descriptor.AddProperty("PopupControlID", popup != null ? popup.ClientID : PopupControlID);
			descriptor.AddProperty("BackgroundCssClass", BackgroundCssClass);
			descriptor.AddProperty("DropShadow", DropShadow);
			descriptor.AddProperty("X", X);
			descriptor.AddProperty("Y", Y);
			return new ScriptDescriptor[] { descriptor };
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			return new[] { new ScriptReference("AjaxControlToolkit.ModalPopupBehavior.js", typeof(ModalPopupExtender).Assembly.FullName) };
		}
	}
}
