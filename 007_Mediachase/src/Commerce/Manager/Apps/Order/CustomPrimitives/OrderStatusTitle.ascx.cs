/*
 * Displays the localized status of the order that the form framework hands in.
 */
using System;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Orders.Managers;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
	/// <summary>
	///		Summary description for OrderStatusTitle.
	/// </summary>
	public class OrderStatusTitle : System.Web.UI.UserControl, IFormDocumentControl
	{
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.Label lblOrderStatus;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Label lblCouponCode;

		#region IFormDocumentControl members

		#region LoadControlValues
		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		public void LoadControlValues(Object Sender)
		{
			// A null sender leaves the label untouched; a non-null object that is not an
			// IOrderGroup makes the cast throw.
			IOrderGroup order = (IOrderGroup)Sender;

			if (order != null)
			{
				Mediachase.Commerce.Orders.OrderStatus status = OrderStatusManager.GetOrderGroupStatus(order);
				// The resource key is OrderStatus_ followed by the status enum member name, looked
				// up in the OrderStrings resources.
				lblOrderStatus.Text = (string)GetGlobalResourceObject("OrderStrings", typeof(OrderStatus).Name + "_" + status.ToString());
			}
		}
		#endregion

		public void SaveControlValues(Object Sender)
		{ }
		#endregion
	}
}
