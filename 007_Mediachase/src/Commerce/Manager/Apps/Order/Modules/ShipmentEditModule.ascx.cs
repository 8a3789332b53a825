using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Manager.Apps.Catalog;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.BaseClasses;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Represents line item state
	/// </summary>
	public enum LineItemState
	{
		/// <summary>
		/// Used new
		/// </summary>
		New = 0,
		/// <summary>
		/// Used processed
		/// </summary>
		Processed,
		/// <summary>
		/// Used ordered
		/// </summary>
		Ordered,
		/// <summary>
		/// Not available
		/// </summary>
		NotAvailable,
		/// <summary>
		/// Ready to send
		/// </summary>
		ReadyToSend,
		/// <summary>
		/// Item sent
		/// </summary>
		ItemSent,
		/// <summary>
		/// Item returned to seller
		/// </summary>
		ReturnToSeller,
		/// <summary>
		/// Waiting for approval
		/// </summary>
		Approving
	};
}
