    /*
     * Hosts the shared meta-class list control for order metadata. Page_Init gives the control the
     * order metadata context. Page_Load then requires the order meta-class edit permission on
     * every request, and data-binds only on the first request so postbacks keep their view state.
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
#pragma warning disable 618

namespace Mediachase.Commerce.Manager.Order
{
	public class MetaClassList : OrderBaseUserControl
	{
		/// <summary>
		/// The field's declared type is the list control MetaClassesControl, and it is bound
		/// through the MDContext assignment in Page_Init.
		/// </summary>
		protected Mediachase.Commerce.Manager.Core.MetaData.Admin.MetaClassesControl MetaClassEditControl1;

		#region Methods

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // This page is gated by the MetaClassEdit permission, not a view permission, and the
            // check runs on postbacks too.
            this.ValidatePermission(permission => permission.Order.MetaClassEdit);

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
			// Runs during Init so that MDContext is set before DataBind in Page_Load; without it
			// the list control would have no metadata context to enumerate.
			MetaClassEditControl1.MDContext = OrderContext.MetaDataContext;
		}
		#endregion
	}
}
