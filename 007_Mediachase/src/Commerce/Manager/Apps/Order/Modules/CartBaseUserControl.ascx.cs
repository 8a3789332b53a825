/*
 * Base class for order and cart user controls that reads the order context from the query string
 * and resolves which order group it refers to. The id properties read the request on each access,
 * while CatalogId and CatalogEntryName live in ViewState so they survive postbacks.
 * CurrentOrderGroup loads an existing purchase order, cart or payment plan when an id is given.
 * Otherwise it asks the order session manager for a new group that is still being built.
 */
using System;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using Mediachase.Commerce.Extensions;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Core.Features;
using Mediachase.Commerce.Orders;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
    public class CartBaseUserControl : System.Web.UI.UserControl
    {
        protected const string ParentOrderIdQueryKey = "ParentOrderId";
        protected const string ReturnFormIdQueryKey = "ReturnFormId";
        protected const string OrderGroupIdQueryKey = "id";
        protected const string CustomerIdQueryKey = "customerid";
        protected const string ContainerIdQueryKey = "ContainerId";
        protected const string CommandViewNameQueryKey = "CommandViewName";
        protected const string CommandNameQueryKey = "commandName";

        /// <summary>
        /// Service-locator wrappers: the feature switch picks the cart storage, and the repository
        /// loads serialized carts.
        /// </summary>
        protected Injected<IFeatureSwitch> FeatureSwitch;
        protected Injected<IOrderRepository> OrderRepository;

        protected Guid CustomerId
        {
            get
            {
                return ManagementHelper.GetGuidFromQueryString(CustomerIdQueryKey);
            }
        }

        protected int OrderGroupId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString(OrderGroupIdQueryKey);
            }
        }

        protected int ParentOrderGroupId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString(ParentOrderIdQueryKey);
            }
        }

        protected int ReturnFormId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString(ReturnFormIdQueryKey);
            }
        }

        protected int ContainerId
        {
            get
            {
                return ManagementHelper.GetIntFromQueryString(ContainerIdQueryKey);
            }
        }

        /// <summary>
        /// Each read runs the whole lookup again and nothing is cached here, so keep the returned
        /// object when working with one group.
        /// </summary>
        protected IOrderGroup CurrentOrderGroup
        {
            get
            {
                return LoadCurrentOrderGroup();
            }
        }

        /// <summary>
        /// Stored in ViewState with String.Empty as the default, so it is kept across postbacks of
        /// the same page.
        /// </summary>
        protected string CatalogId
        {
            get
            {
                return ManagementHelper.GetStringValue(ViewState["CatalogId"], String.Empty);
            }
            set
            {
                ViewState["CatalogId"] = value;
            }
        }

        protected string CatalogEntryName
        {
            get
            {
                return ManagementHelper.GetStringValue(ViewState["CatalogEntryName"], String.Empty);
            }
            set
            {
                ViewState["CatalogEntryName"] = value;
            }
        }

        protected string CommandViewName
        {
            get
            {
                return ManagementHelper.GetValueFromQueryString(CommandViewNameQueryKey, string.Empty);
            }
        }

        protected string CommandName
        {
            get
            {
                return ManagementHelper.GetValueFromQueryString(CommandNameQueryKey, string.Empty); 
            }
        }

        /// <summary>
        /// Loads the current order group.
        /// </summary>
        /// <returns></returns>
        private IOrderGroup LoadCurrentOrderGroup()
        {
            IOrderGroup retVal = null;

            // Load existing
            if (OrderGroupId > 0)
            {
                // The view name picks the loader: the payment plan view, the cart view, or any
                // other value (an empty one included), which loads a purchase order with that id.
                switch (CommandViewName) {
                    case "PaymentPlan-ObjectView":
                        retVal = OrderHelper.GetPaymentPlanById(OrderGroupId);
                        break;
                    case "ShoppingCart-ObjectView":
                        // With serialized carts switched on, carts come from the order repository
                        // as ICart; otherwise the helper loads the classic shopping cart.
                        if (FeatureSwitch.Service.IsSerializedCartsEnabled())
                            retVal = OrderRepository.Service.Load<EPiServer.Commerce.Order.ICart>(OrderGroupId);
                        else
                            retVal = OrderHelper.GetShoppingCartById(OrderGroupId);
                        break;
                    default:
                        retVal = OrderHelper.GetPurchaseOrderById(OrderGroupId);
                        break;
                }
            }
            else // Create new
            {
                // Try to load it from session (for Order Levels)
                if (ParentOrderGroupId > 0)
                    retVal = Mediachase.Commerce.Manager.Apps_Code.Order.OrderSessionManager.GetNewOrderGroupObject(ParentOrderGroupId, ReturnFormId);

                // Fallback when there is no parent id or the parent lookup found nothing: the
                // session object keyed by the same non-positive OrderGroupId and return form 0.
                // For example, ParentOrderId=15 and ReturnFormId=3 first try (15, 3) and then
                // (OrderGroupId, 0).
                if (retVal == null)
                    retVal = Mediachase.Commerce.Manager.Apps_Code.Order.OrderSessionManager.GetNewOrderGroupObject(OrderGroupId, 0);
            }

            return retVal;
        }
    }
}
