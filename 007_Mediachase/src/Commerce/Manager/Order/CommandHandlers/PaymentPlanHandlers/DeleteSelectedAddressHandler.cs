/*
 * Deletes the order addresses selected in a list view. The enable check is exactly the base
 * editable check. DoCommand runs the base command and takes an array snapshot of the addresses.
 * For each selected row it reads the first key part as an address id and deletes the matching
 * address; ids with no match are ignored.
 */
namespace Mediachase.Commerce.Manager.Order.CommandHandlers.PaymentPlanHandlers
{
    using System;
    using System.Linq;
    using EPiServer.Commerce.Marketing;
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.BusinessFoundation.Data.Business;
    using Mediachase.Commerce.Catalog.Managers;
    using Mediachase.Commerce.Catalog.Objects;
    using EPiServer.ServiceLocation;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Commerce.Orders.Search;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Web.Console;
    using Mediachase.Web.Console.Common;
    using Mediachase.Web.Console.Controls;
    using Mediachase.Web.Console.Interfaces;

    public class DeleteSelectedAddressHandler : EditableCommandHandler
    {
        protected override bool IsCommandEnable(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            return base.IsCommandEnable(order, cp);
        }

        protected override void DoCommand(IOrderGroup order, Mediachase.BusinessFoundation.CommandParameters cp)
        {
            CHelper.RequireDataBind();

            base.DoCommand(order, cp);

            // Every lookup runs against this array, which is taken before any address is deleted.
            OrderAddress[] addresses = ((OrderGroup)order).OrderAddresses.ToArray();

            // Retrieve the array of items to delete
            string[] items = CommandHandlerHelper.GetCalretecListViewSelectedItems(cp, this.CommandManager).ToArray();
            for (int i = 0; i < items.Length; i++)
            {
                string[] keyFields = CalretecListView.GetPrimaryKeyIdStringItems(items[i]);
                if (keyFields != null)
                {
                    // Only the first key part is used; Convert.ToInt32 throws if that part is not
                    // numeric, leaving the earlier deletions in place.
                    int addressId = Convert.ToInt32(keyFields.First());

                    OrderAddress address = addresses.FirstOrDefault(x => x.OrderGroupAddressId == addressId);
                    if (address != null)
                    {
                        address.Delete();
                    }
                }
            }
        }
    }
}
