    /*
     * Hosts the shared meta-class editor for order metadata. Page_Init points the editor at the
     * order metadata context before the page loads. Page_Load then checks the order meta-class
     * create permission on every request, and data-binds only on the first request.
     */
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;

    using Mediachase.Web.Console;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Controls;
    using Mediachase.Commerce.Manager.Core.MetaData.Admin;
    using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Orders;
using Mediachase.MetaDataPlus;

namespace Mediachase.Commerce.Manager.Order
{
	public class MetaClassEdit : OrderBaseUserControl
	{
		protected Mediachase.Commerce.Manager.Core.MetaData.Admin.MetaClassEdit MetaClassEditControl1;

		#region Methods

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // The check runs before any binding, so a user without this permission never reaches
            // DataBind; postbacks are checked as well.
            ValidatePermission(permission => permission.Order.MetaClassCreate);

			// Binding only on the first GET lets the embedded control keep its posted values and
			// view state on postbacks instead of being reset.
			if (!IsPostBack)
			{
				LoadDataAndDataBind();
			}
		}

		private void LoadDataAndDataBind()
		{
			DataBind();
		}

		protected void Page_Init(object sender, System.EventArgs e)
		{
			// This must run during Init, before Load, so the shared editor already knows which
			// metadata context (orders) to read and save when it binds.
			MetaClassEditControl1.MDContext = OrderContext.MetaDataContext;
		}
		#endregion
	}
}
