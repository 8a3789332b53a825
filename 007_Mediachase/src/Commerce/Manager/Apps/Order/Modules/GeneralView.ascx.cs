/*
 * Enables or disables the post button of an order's general form, and does nothing else. In
 * OnPreRender the button is enabled only when OrderGroup.CanEdit allows the current principal's
 * contact to edit the group. The group ID comes from HttpContext.Current.Items["OrderGroupId"]
 * when present, otherwise from the "id" query value. LoadControlValues keeps the passed order in
 * _order, and SaveControlValues has no body.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Manager.Apps.Common.Design;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public class GeneralView : System.Web.UI.UserControl, IFormDocumentControl
	{
		protected BlockHeaderLight bhl;
		protected Button post;

		protected int OrderGroupId
		{
			get
			{
				object key = HttpContext.Current.Items["OrderGroupId"];
				if (key == null)
					key = ManagementHelper.GetIntFromQueryString("id");
				// An Items entry must be a boxed int, or this cast throws InvalidCastException.
				return (int)key;
			}
		}

		private OrderGroup _order;

		#region Events
		protected void Page_Load(object sender, EventArgs e)
		{

		}

		protected override void OnPreRender(EventArgs e)
		{
            this.post.Enabled = OrderGroup.CanEdit(OrderGroupId, PrincipalInfo.CurrentPrincipal.GetContactId());
			base.OnPreRender(e);
		}
		#endregion
		#region Methods
		public void LoadControlValues(object sender)
		{
			// A null sender leaves any previously loaded order in place.
			if (sender != null)
			{
				this._order = (OrderGroup)sender;
			}
		}

        public void SaveControlValues(object sender)
        {
        }
        #endregion
    }
}
