/*
 * Deletes the markets checked in a list grid after a delete-permission check, refusing a market
 * whose id is "default" and any market that still has carts, payment plans or purchase orders.
 * Invoke reads the checked rows and hands them to ProcessDeleteCommand. That method scans every
 * row for the default market and throws before anything is deleted, then deletes each unused
 * market and collects a message for each used one. A thrown exception reaches the browser as an
 * alert, while per-market refusals are joined into one status message.
 */
using System;
using System.Collections.Generic;
using System.Web;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Orders.Search;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Controls;
using EPiServer.Security;
using EPiServer.Commerce.Order.Internal;
using System.Linq;

namespace Mediachase.Commerce.Manager.Markets.CommandHandlers
{
	public class MarketDeleteHandler : ICommand
	{
		private Injected<IFeatureSwitch> _featureSwitch;
		private Injected<ICartSearchService> _cartSearch;

		#region ICommand Members

		public void Invoke(object sender, object element)
		{
			// Checked before the command arguments are read, so an unpermitted caller stops here.
			PrincipalInfo.Current.ValidatePermission(x => x.Markets.Delete);

			if (!(element is CommandParameters))
				return;

			string gridId = (element as CommandParameters).CommandArguments["GridId"];
			//--->get checked items
			string[] checkedItems = CalretecListView.GetCheckedCollection(((System.Web.UI.Control)sender).Page, gridId);
			// No checked items means nothing to do, and the grid is not flagged for rebinding.
			if (checkedItems == null)
				return;

			// Only one call can fail here, so totalError is at most 1 and lastErrorMessage holds
			// that exception's message.
			int totalError = 0;
			string lastErrorMessage = String.Empty;

			try
			{
				ProcessDeleteCommand(sender, checkedItems);
				// Reached only when ProcessDeleteCommand returns, so the grid reloads even when
				// some markets were refused, but not after the default-market refusal.
				ManagementHelper.SetBindGridFlag(gridId); // trigger bind grid
			}
			catch (Exception ex)
			{
				totalError++;
				lastErrorMessage = ex.Message;
			}

			//--->validate result
			if (totalError > 0)
			{
				// Escapes single quotes and newlines so the message fits inside the single-quoted
				// JavaScript literal of the alert; for example it's becomes it\'s.
				lastErrorMessage = lastErrorMessage.Replace("'", @"\'").Replace(Environment.NewLine, @"\n");
				// A fresh Guid key keeps this script from clashing with another startup script
				// registered on the same page.
				ClientScript.RegisterStartupScript(((System.Web.UI.Control)sender).Page, ((System.Web.UI.Control)sender).Page.GetType(), Guid.NewGuid().ToString("N"),
					String.Format("alert('{0}{1}');",
					"Failed to delete item(s). Error: ",
					lastErrorMessage),
					true);
			}
		}

		/// <summary>
		/// Makes two passes over the same items so that a default market anywhere in the selection
		/// aborts the whole batch before any market is deleted.
		/// </summary>
		private void ProcessDeleteCommand(object sender, string[] items)
		{
			foreach (string strItem in items)
			{
				string[] strPrimaryKeys = CalretecListView.GetPrimaryKeyIdStringItems(strItem);
				if (strPrimaryKeys != null)
				{
					// The first key part is the market id, since the list grid builds its keys
					// from MarketId then MarketName; the match ignores case, so Default is refused
					// too.
					if (HttpUtility.HtmlDecode(strPrimaryKeys[0]).ToLower().Equals("default"))
					{
						// Cannot delete default
						throw new Exception("Cannot delete DEFAULT market.");
					}
				}
			}

			List<string> errorList = new List<string>();

			string orderType = string.Empty;

			foreach (String strItem in items)
			{
				string[] strPrimaryKeys = CalretecListView.GetPrimaryKeyIdStringItems(strItem);
				if (strPrimaryKeys != null)
				{
					string marketId = HttpUtility.HtmlDecode(strPrimaryKeys[0]);

					// orderType is overwritten on each call and names the first kind of order
					// found for that market.
					if (!IsMarketBeingUsed(marketId, out orderType))
					{
						ServiceLocator.Current.GetInstance<IMarketService>().DeleteMarket(marketId);
					}
					else
					{
						string marketName = HttpUtility.HtmlDecode(strPrimaryKeys[1]);

						// The second key part is the market name, used only in this message, for
						// example "There are Carts in market 'Europe'.".
						errorList.Add("There are " + orderType + " in market '" + marketName + "'.");
					}
				}
			}

			// save last updated message
			CommandHandlerHelper.ShowStatusMessage(String.Join(", ", errorList), sender as CommandManager);
		}

		/// <summary>
		/// Checks carts, then payment plans, then purchase orders, stopping at the first kind with
		/// a match; orderType names that kind, or PurchaseOrders when nothing is found and the
		/// result is false.
		/// </summary>
		protected bool IsMarketBeingUsed(string marketId, out string orderType)
		{
			var parameters = new OrderSearchParameters();
			var options = new OrderSearchOptions();
			var totalRecords = 0;

			// The id is embedded in SQL text with single quotes doubled so a quote stays inside
			// the literal; a null id becomes an empty string.
			parameters.SqlWhereClause = "MarketId = '" + (marketId ?? String.Empty).Replace("'", "''") + "'";
			parameters.OrderByClause = "OrderGroupId DESC";
			options.Namespace = "Mediachase.Commerce.Orders";
			options.StartingRecord = 0;
			// One record is enough because only totalRecords, the match count, is read.
			options.RecordsToRetrieve = 1;

			orderType = "Carts";
			// With serialized carts enabled, carts are found through the cart search service by
			// market id; the order search is still used for payment plans and purchase orders.
			if (_featureSwitch.Service.IsSerializedCartsEnabled())
			{
				var filter = new EPiServer.Commerce.Order.OrderSearchFilter { MarketId = marketId, StartingIndex = options.StartingRecord, RecordsToRetrieve = options.RecordsToRetrieve };
				_cartSearch.Service.FindCarts(filter, out totalRecords);
			}
			else
			{
				options.Classes.Add("ShoppingCart");
				OrderContext.Current.Search<Cart>(parameters, options, out totalRecords);
			}
			if (totalRecords > 0)
				return true;

			orderType = "PaymentPlans";
			// Cleared first because the cart branch may have added ShoppingCart, and the classes
			// would otherwise accumulate.
			options.Classes.Clear();
			options.Classes.Add("PaymentPlan");
			OrderContext.Current.Search<PaymentPlan>(parameters, options, out totalRecords);
			if (totalRecords > 0)
				return true;

			orderType = "PurchaseOrders";
			options.Classes.Clear();
			options.Classes.Add("PurchaseOrder");
			OrderContext.Current.Search<PurchaseOrder>(parameters, options, out totalRecords);
			return totalRecords > 0;
		}

		#endregion
	}
}
