/*
 * Attaches the client-side "Ibn.LayoutExtender" component to an McLayout. It passes the layout's
 * container element, margins, resize callback, border size and the HtmlAsForm flag to the
 * component, and picks which embedded script resource the page loads. When EnabledExtender is
 * false, both overrides return null and nothing is emitted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Web;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	[TargetControlType(typeof(McLayout))]
	public class LayoutExtender : ExtenderControl
	{
		#region Public propertis
		/// <summary>
		/// Read from ViewState through an invariant-culture boolean parse of its string form;
		/// defaults to true when never set. It is sent to the client as getHtmlAsForm.
		/// </summary>
		public bool HtmlAsForm
		{
			get
			{
				if (ViewState["_HtmlAsForm"] != null)
					return Convert.ToBoolean(ViewState["_HtmlAsForm"].ToString(), CultureInfo.InvariantCulture);
				return true;
			}
			set
			{
				ViewState["_HtmlAsForm"] = value;
			}
		}

		/// <summary>
		/// Gate for both script overrides; defaults to true, so the extender is active unless
		/// explicitly turned off.
		/// </summary>
		public bool EnabledExtender
		{
			get
			{
				if (ViewState["_EnabledExtender"] != null)
					return Convert.ToBoolean(ViewState["_EnabledExtender"].ToString(), CultureInfo.InvariantCulture);
				return true;
			}
			set
			{
				ViewState["_EnabledExtender"] = value;
			}
		}
		#endregion

		#region GetScriptDescriptors
		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			if (!EnabledExtender)
				return null;

			// The component is bound to the element whose id is the layout's ContainerId, and the
			// same id is also passed as the containerId element property.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Ibn.LayoutExtender", ((McLayout)targetControl).ContainerId);

			descriptor.AddElementProperty("containerId", ((McLayout)targetControl).ContainerId);
			// Margins are passed as strings produced by ToString, not as numbers.
			descriptor.AddProperty("mLeft", ((McLayout)targetControl).marginLeft.ToString());
			descriptor.AddProperty("mRight", ((McLayout)targetControl).marginRight.ToString());
			descriptor.AddProperty("mTop", ((McLayout)targetControl).marginTop.ToString());
			descriptor.AddProperty("mBottom", ((McLayout)targetControl).marginBottom.ToString());
			descriptor.AddProperty("clientOnResize", ((McLayout)targetControl).ClientOnResize);
			descriptor.AddProperty("borderSplitSize", ((McLayout)targetControl).BorderSize);
			descriptor.AddProperty("getHtmlAsForm", HtmlAsForm);
			return new ScriptDescriptor[] { descriptor };
		}
		#endregion

		#region GetScriptReferences
		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			if (!EnabledExtender)
				return null;

			ScriptReference htmlHelperReference = new ScriptReference();
			// A browser reporting "IE" with major version 6 gets a separate script resource; every
			// other browser gets the common one.
			if (System.Web.HttpContext.Current.Request.Browser.Browser == "IE" && System.Web.HttpContext.Current.Request.Browser.MajorVersion == 6)
			{
				htmlHelperReference.Path = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.Layout.IeLayoutExtender.js");
			}
			else
			{
				htmlHelperReference.Path = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.Layout.LayoutExtender.js");
			}
			return new ScriptReference[] { htmlHelperReference };
		}
		#endregion
	}
}
