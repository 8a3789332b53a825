/*
 * An ASP.NET AJAX extender that attaches the client-side Ibn.TextboxExtender component to a
 * TextBox. Its five string settings are kept in ViewState and come back as empty strings when
 * unset. On render they are sent to the client component as properties, and the component's script
 * is loaded from an embedded resource.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	[TargetControlType(typeof(TextBox))]
	public class TextBoxExtender : ExtenderControl
	{
		public string XPath
		{
			get {
				// Each ViewState key starts with the control ID, so ID should be set before these
				// properties. Otherwise a value is saved under one key and read back under
				// another.
				if (ViewState[this.ID+"_XPath"]!=null)
					return ViewState[this.ID + "_XPath"].ToString();
				else
					return string.Empty;
			}
			set { ViewState[this.ID + "_XPath"] = value; }
		}

		public string XPathId
		{
			get
			{
				if (ViewState[this.ID + "_XPathId"] != null)
					return ViewState[this.ID + "_XPathId"].ToString();
				else
					return string.Empty;
			}
			set { ViewState[this.ID + "_XPathId"] = value; }
		}

		public string IdAttributeName
		{
			get
			{
				if (ViewState[this.ID + "_IdAttributeName"] != null)
					return ViewState[this.ID + "_IdAttributeName"].ToString();
				else
					return string.Empty;
			}
			set { ViewState[this.ID + "_IdAttributeName"] = value; }
		}

		public string CssSelected
		{
			get
			{
				if (ViewState[this.ID + "_CssSelected"] != null)
					return ViewState[this.ID + "_CssSelected"].ToString();
				else
					return string.Empty;
			}
			set { ViewState[this.ID + "_CssSelected"] = value; }
		}

		public string ListContainer
		{
			get
			{
				if (ViewState[this.ID + "_ListContainer"] != null)
					return ViewState[this.ID + "_ListContainer"].ToString();
				else
					return string.Empty;
			}
			set { ViewState[this.ID + "_ListContainer"] = value; }
		}

		protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
		{
			// The client component is bound to the target TextBox's ClientID, not to this
			// extender's ID.
			ScriptControlDescriptor descriptor = new ScriptControlDescriptor("Ibn.TextboxExtender", targetControl.ClientID);

			// The client names differ from the server names: XPath goes out as rowXPath and
			// XPathId as idXPath.
			descriptor.AddProperty("rowXPath", this.XPath);
			descriptor.AddProperty("idXPath", this.XPathId);
			descriptor.AddProperty("idAttributeName", this.IdAttributeName);
			descriptor.AddProperty("cssSelected", this.CssSelected);
			descriptor.AddProperty("listContainer", this.ListContainer );

			return new ScriptDescriptor[] { descriptor };
		}

		protected override IEnumerable<ScriptReference> GetScriptReferences()
		{
			ScriptReference reference = new ScriptReference();
			// The script is served from the assembly as a web resource, so it has to be embedded
			// under exactly this name.
			reference.Path = this.Page.ClientScript.GetWebResourceUrl(this.GetType(), "Mediachase.BusinessFoundation.TextBoxSelector.TextboxExtender.js");
			return new ScriptReference[] { reference };
		}
	}
}
