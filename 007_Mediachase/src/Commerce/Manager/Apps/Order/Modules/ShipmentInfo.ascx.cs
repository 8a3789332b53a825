using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Summary description for ShipmentInfo.
	/// </summary>
	public partial class ShipmentInfo : MCDataBoundControl
	{
		#region Page_Load
		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region DataBind
		/// <summary>
		/// When overridden in a derived class, binds a data source to the invoked server control and all its child controls.
		/// </summary>
		public override void DataBind()
		{

			// The shipment number is 1-based from the parent repeater item's index, so index 0 is
			// shown as the sign followed by 1.
			if (DataItem != null)
			{
                ObjectRepeaterDataItem objectRepeaterDataItem = this.DataItem as ObjectRepeaterDataItem;
                if (objectRepeaterDataItem != null && objectRepeaterDataItem.ParentItem != null)
				{
					this.lblShipmentName.Text = string.Format("{0}{1}", UtilHelper.GetResFileString("{OrderStrings:Shipment_No_Sign}"), objectRepeaterDataItem.ParentItem.ItemIndex + 1);
				}
			}
		} 
		#endregion
	}
}
