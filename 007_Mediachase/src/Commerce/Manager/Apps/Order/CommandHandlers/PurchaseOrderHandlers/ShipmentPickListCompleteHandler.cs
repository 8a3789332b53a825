/*
 * Gathers the shipments selected in a list view and opens the complete-shipment dialog for them.
 * Each selected row's primary key gives an order group id, a shipment id and a customer id. These
 * are joined into colon-separated lists and passed with layout settings to a new command, whose
 * script runs when the page loads. When permission checks are on, only users with the
 * shipment-complete permission can use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;

using EPiServer.Security;

using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Controls;

namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.PurchaseOrderHandlers
{
	public class ShipmentPickListCompleteHandler : CommandHandlerBase
	{
		#region CommandHandlerBase
		/// <summary>
		/// With permission checks switched off, every user may run the command.
		/// </summary>
		public override bool IsEnable(object sender, object element)
		{
			if (SecurityContext.Current.IsPermissionCheckEnable)
			{
				return PrincipalInfo.Current.IsAnyPermitted(x => new[] { x.Order.ShipmentComplete });
			}
			else
				return true;
		}

		public override void Invoke(object sender, object element)
		{
			// The explicit cast throws for a non-null sender of another type; the null check only
			// covers a missing sender.
			CommandManager cm = (CommandManager)sender;
			if (cm != null)
			{
				string[] ids = CommandHandlerHelper.GetCalretecListViewSelectedItems((CommandParameters)element, cm).ToArray();
				Dictionary<string, string> cmdParamList = new Dictionary<string, string>();
				var orderIds = string.Empty;
				var shipmentIds = string.Empty;
				var customerIds = string.Empty;
				for (int i = 0; i < ids.Length; i++)
				{
					// Rows whose key cannot be split are skipped; the first three parts are taken
					// as order, shipment and customer ids.
					string[] keys = CalretecListView.GetPrimaryKeyIdStringItems(ids[i]);
					if (keys != null)
					{
						orderIds += keys[0] + ":";
						shipmentIds += keys[1] + ":";
						customerIds += keys[2] + ":";
					}
				}

				// With no selection or no parsable keys the string is empty and there is nothing
				// to complete.
				if (orderIds.Length == 0)
					return;
				// Trailing colons are dropped: rows keyed 12/3/g1 and 15/4/g2 give "12:15", "3:4"
				// and "g1:g2".
				cmdParamList.Add("OrderGroupId", orderIds.Substring(0, orderIds.Length - 1));
				cmdParamList.Add("ShipmentId", shipmentIds.Substring(0, shipmentIds.Length - 1));
				cmdParamList.Add("CustomerId", customerIds.Substring(0, customerIds.Length - 1));
				cmdParamList.Add("LayoutClassName", "Shipment");
				cmdParamList.Add("LayoutPlaceName", "CompleteShipmentAny");
				cmdParamList.Add("ReturnCommandName", "cmd_NeedRebind");

				// Registers the complete-shipment command with these parameters, naming
				// cmd_NeedRebind as its return command, and gets back the script that runs it.
				string js = cm.AddCommand("Order", "Shipment-List-Packing", "", "cmdCompleteAny", cmdParamList);
				// The sender must also be a Control so that the script can be registered on its
				// page.
				ClientScript.RegisterStartupScript(((Control)sender).Page, ((Control)sender).Page.GetType(), Guid.NewGuid().ToString("N"), js, true);
			}
		}
		#endregion
	}
}
