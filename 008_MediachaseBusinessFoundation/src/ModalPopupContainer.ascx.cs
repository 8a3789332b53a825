/*
 * User control that renders one borderless, auto-scrolling, full-width iframe under a fixed server
 * ID, and reports that iframe's client-side ID for use by script.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Mediachase.BusinessFoundation
{
	public class FrameModalPopupContainer : System.Web.UI.UserControl
	{
		private const string _frameIFrameId = "McCommandHandlerFrameIFrame";
		protected override void CreateChildControls()
		{
			// Create IFrame
			HtmlGenericControl iFrame = new HtmlGenericControl("iframe");
			// The iframe is added to Controls before its name is set, so ClientID already carries
			// this control's naming prefix.
			iFrame.ID = _frameIFrameId;
			this.Controls.Add(iFrame);
			iFrame.Attributes.Add("frameborder", "0");
			iFrame.Attributes.Add("scrolling", "auto");
			iFrame.Attributes.Add("name", iFrame.ClientID);
			iFrame.Attributes.Add("width", "100%");
			iFrame.Attributes.Add("marginheight", "0");
			iFrame.Attributes.Add("marginwidth", "0");

			base.CreateChildControls();
		}

		public string GetIFrameClientId()
		{
			// Returns an empty string when no child with the iframe's ID is found.
			Control ctrl = this.FindControl(_frameIFrameId);
			string retVal = string.Empty;
			if (ctrl != null)
				retVal = ctrl.ClientID;
			return retVal;
		}
	}
}
