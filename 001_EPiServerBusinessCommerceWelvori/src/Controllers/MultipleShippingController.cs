/*
 * Splits a cart's items into one shipment per shipping package, either on the cart itself or on a
 * purchase order placed from it. Both paths call MergeShipment first, so each order form starts
 * from its merged shipments. The cart path hands each form to OrderFormController and then reruns
 * the "CartPrepare" workflow. The purchase order path puts the order into edit mode, moves line
 * items into shipments, recalculates, saves and leaves edit mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using log4net;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Storage;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class MultipleShippingController
    {
        private readonly Cart _cart;
        private readonly ILog _logger = LogManager.GetLogger(typeof(MultipleShippingController));

        public MultipleShippingController(Cart cart)
        {
            _cart = cart;
        }

        /// <summary>
        /// The workflow runs once for the whole cart, after every order form has been split.
        /// </summary>
        public virtual void SplitCart(ICollection<ShippingPackage> shippingPackages)
        {
            MergeShipment();
            foreach (var orderForm in _cart.OrderForms)
            {
                new OrderFormController(orderForm).SplitShipment(shippingPackages);
            }

            OrderGroupWorkflowManager.RunWorkflow(_cart, "CartPrepare");
        }

        /// <summary>
        /// Merging happens on the cart before it is saved, so the new purchase order starts from
        /// the merged shipments.
        /// </summary>
        public PurchaseOrder PlacePurchaseOrder(ICollection<ShippingPackage> shippingPackages)
        {
            MergeShipment();
            var purchaseOrder = _cart.SaveAsPurchaseOrder();
            SplitPurchaseOrder(purchaseOrder, shippingPackages);
            return purchaseOrder;
        }

        public virtual void SplitPurchaseOrder(PurchaseOrder purchaseOrder, ICollection<ShippingPackage> shippingPackages)
        {
            if (purchaseOrder == null)
            {
                throw new ArgumentNullException("purchaseOrder");
            }

            if (shippingPackages == null || shippingPackages.Count == 0)
            {
                return;
            }

            // Edit mode is entered only after both early checks, so an early return never leaves
            // the order in edit mode.
            OrderHelper.SwitchPurchaseOrderToEditMode(purchaseOrder, SecurityContext.Current.CurrentUserId);
            var packages = shippingPackages.ToList();
            foreach (var orderForm in purchaseOrder.OrderForms)
            {
                // The first package reuses the form's existing first shipment, and each later
                // package gets a new one; with three packages, a form ends with its original
                // shipment plus two new ones.
                UpdateShipment(orderForm, orderForm.Shipments[0], packages[0]);
                for (var i = 1; i < packages.Count; i++)
                {
                    UpdateShipment(orderForm, orderForm.Shipments.AddNew(), packages[i]);
                }
            }

            // An ApplicationException from recalculation is logged but not rethrown, so the
            // changes are still saved and edit mode is still exited.
            try
            {
                Mediachase.Commerce.Orders.Managers.OrderStatusManager.RecalculatePurchaseOrder(purchaseOrder);
            }
            catch (ApplicationException e)
            {
                _logger.Error("Place multiple shipments with promotion.", e);
            }
            purchaseOrder.AcceptChanges();

            OrderHelper.ExitPurchaseOrderFromEditMode(purchaseOrder.OrderGroupId);
        }

        public void MergeShipment()
        {
            foreach (var orderForm in _cart.OrderForms)
            {
                new OrderFormController(orderForm).MergeShipments();
            }
        }

        private static void UpdateShipment(OrderForm orderForm, Shipment shipment, ShippingPackage shippingPackage)
        {
            shipment.CreatorId = SecurityContext.Current.CurrentUserId.ToString();
            shipment.Created = DateTime.UtcNow;
            shipment.ShippingMethodId = shippingPackage.ShippingMethodId;
            shipment.ShippingMethodName = ShippingManager.GetShippingMethod(shippingPackage.ShippingMethodId).ShippingMethod[0].DisplayName;
            shipment.ShippingAddressId = shippingPackage.AddressId.GetShippingAddressName();
            foreach (var shippingItem in shippingPackage.ShippingItems)
            {
                // Items whose product id matches no line item are skipped, and each match moves
                // its quantity out of the form's first shipment.
                var lineItem = orderForm.LineItems.FindItemByCatalogEntryId(shippingItem.ProductId);
                if (lineItem != null)
                {
                    // Each matched item overwrites the warehouse code, so the shipment keeps the
                    // code of its last matched line item.
                    shipment.WarehouseCode = lineItem.WarehouseCode;
                    PurchaseOrderManager.MoveLineItemToShipment(orderForm.Parent as PurchaseOrder, lineItem.LineItemId, orderForm.Shipments[0], shipment, shippingItem.Quantity);
                }
            }
        }
    }
}
