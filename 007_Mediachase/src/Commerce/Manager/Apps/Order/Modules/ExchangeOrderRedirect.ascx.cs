/*
 * On load, finds the purchase order from the "Id" query value and its return form from
 * "ReturnFormId". When that form exists, it registers a startup script that opens the exchange
 * order made for it, using the exchange order's group ID and the purchase order's customer ID.
 * Both query values are required: calling .Value on a missing one throws
 * InvalidOperationException.
 */
using System;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Manager.Apps_Code.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	public partial class ExchangeOrderRedirect : System.Web.UI.UserControl
	{
		protected int? ReturnFormId
		{
			get
			{
				int? retVal = null;
				string rid = System.Web.HttpContext.Current.Request.QueryString["ReturnFormId"];
				if (!String.IsNullOrEmpty(rid))
				{
					// Convert.ToInt32 throws FormatException for non-numeric text and
					// OverflowException for numbers outside Int32.
					retVal = Convert.ToInt32(rid);
				}
				return retVal;
			}
		}

		protected int? PurchaseOrderId
		{
			get
			{
				int? retVal = null;
				string pid = System.Web.HttpContext.Current.Request.QueryString["Id"];
				if (!String.IsNullOrEmpty(pid))
				{
					retVal = Convert.ToInt32(pid);
				}
				return retVal;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			var po = OrderHelper.GetPurchaseOrderById(this.PurchaseOrderId.Value);
			var orderForm = ReturnExchangeManager.GetReturnFormById(po, this.ReturnFormId.Value);
			if (orderForm != null)
			{
				var exchangeOrder = ReturnExchangeManager.GetExchangeOrderForReturnForm(orderForm);
				var redirectUrl = string.Format("javascript:CSOrderClient.ViewOrder2(\"PurchaseOrder\",{0},\"{1}\");", exchangeOrder.OrderGroupId, po.CustomerId);

				// A new Guid as the script key makes every registration distinct; the final true
				// has ASP.NET wrap the text in script tags.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(), Guid.NewGuid().ToString(), redirectUrl, true);
			}
		}
	}
}
