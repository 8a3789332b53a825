/*
 * Hosts the vertical list of status-change buttons for a purchase order or payment plan view.
 * Page_Load points the ButtonsHolder at the StatusChanger place for the current view and class.
 * LoadControlValues only keeps the order passed in, and SaveControlValues does nothing.
 */
using System;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.MetaForm;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Manager.Apps.Core.Controls;
using Mediachase.Ibn.Web.UI;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.Common;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives
{
	/// <summary>
	///		Summary description for OrderStatusChanger.
	/// </summary>
	public class OrderStatusChanger : System.Web.UI.UserControl, IFormDocumentControl
	{
		private OrderGroup _order;

		protected Mediachase.Commerce.Manager.Apps.Core.Controls.ButtonsHolder btnStatuses;

		/// <summary>
		/// An OrderGroupId entry in HttpContext.Items takes precedence over the id query string
		/// value; a stored value must be a boxed int.
		/// </summary>
		protected int OrderGroupId
		{
			get
			{
				object objTmp = System.Web.HttpContext.Current.Items["OrderGroupId"];
			
				if (objTmp == null)
				{
					objTmp = ManagementHelper.GetIntFromQueryString("id");
				}

				return (int)objTmp;
			}
		}

		#region PageHandlers

		#region OnLoad
		protected void Page_Load(object sender, EventArgs e)
		{					
			string viewName = ManagementHelper.GetValueFromQueryString("_v", "PurchaseOrder-ObjectView");

			// Only the two known views set a view and class name, and any other _v value leaves
			// the holder's own values. Place, mode and direction are set in every case.
			if (viewName.Equals("PurchaseOrder-ObjectView"))
			{
				this.btnStatuses.ViewName = viewName;
				this.btnStatuses.ClassName = "PurchaseOrder";
			}
			else if (viewName.Equals("PaymentPlan-ObjectView"))
			{
				this.btnStatuses.ViewName = viewName;
				this.btnStatuses.ClassName = "PaymentPlan";
			}

			this.btnStatuses.PlaceName = "StatusChanger";
			this.btnStatuses.HolderMode = Mediachase.Commerce.Manager.Apps.Core.Controls.ButtonsHolder.Mode.ListViewUI;
			this.btnStatuses.Direction = System.Web.UI.WebControls.RepeatDirection.Vertical;
		}
		#endregion

		#endregion

		#region IFormDocumentControl members

		#region LoadControlValues
		/// <summary>
		/// Loads the control values.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		public void LoadControlValues(Object Sender)
		{		
			if(Sender!=null)
				_order = (OrderGroup)Sender;

		}
		#endregion

		public void SaveControlValues(Object Sender)
		{ }
		#endregion
	}
}
