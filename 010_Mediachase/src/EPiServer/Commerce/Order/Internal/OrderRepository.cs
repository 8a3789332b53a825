using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Default implementation of <see cref="IOrderRepository"/> over the stored order classes of <see cref="OrderContext"/>:
    /// <see cref="ICart"/> is kept as a <see cref="Cart"/>, <see cref="IPurchaseOrder"/> as a <see cref="PurchaseOrder"/> and
    /// <see cref="IPaymentPlan"/> as a <see cref="PaymentPlan"/> (or the subclasses the order options configure).
    /// </summary>
    [ServiceConfiguration(typeof(IOrderRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    public class OrderRepository : IOrderRepository
    {
        private readonly OrderOptions _orderOptions;

        public OrderRepository(OrderOptions orderOptions)
        {
            _orderOptions = orderOptions;
        }

        /// <inheritdoc />
        public virtual TOrderGroup Load<TOrderGroup>(int orderGroupId) where TOrderGroup : class, IOrderGroup
        {
            return Load(typeof(TOrderGroup), orderGroupId) as TOrderGroup;
        }

        /// <inheritdoc />
        public virtual IEnumerable<TOrderGroup> Load<TOrderGroup>(Guid customerId, string name) where TOrderGroup : class, IOrderGroup
        {
            // Names compare as the database compares them, without regard to case.
            return LoadByCustomerId(typeof(TOrderGroup), customerId)
                .Where(g => name == null || string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase))
                .OfType<TOrderGroup>()
                .ToList();
        }

        /// <inheritdoc />
        public virtual TOrderGroup Create<TOrderGroup>(Guid customerId, string name) where TOrderGroup : class, IOrderGroup
        {
            var orderGroup = (OrderGroup)GetClassInfo(typeof(TOrderGroup)).CreateInstance();
            orderGroup.CustomerId = customerId;
            orderGroup.Name = name;
            return orderGroup as TOrderGroup;
        }

        /// <inheritdoc />
        public virtual OrderReference Save(IOrderGroup order)
        {
            AsOrderGroup(order).AcceptChanges();
            return order.OrderLink;
        }

        /// <inheritdoc />
        /// <remarks>The order group itself is left as it is; a cart is not deleted.</remarks>
        public virtual OrderReference SaveAsPurchaseOrder(IOrderGroup cart)
        {
            var source = AsOrderGroup(cart);
            PurchaseOrder purchaseOrder;
            if (source is Cart storedCart)
            {
                purchaseOrder = PurchaseOrderManager.GetNewPurchaseOrderFromCart(storedCart);
            }
            else
            {
                // A purchase order made from a payment plan (or another order) points back to it.
                purchaseOrder = CreateCopy<PurchaseOrder>(source, OrderContext.Current.PurchaseOrderClassInfo);
                purchaseOrder.TrackingNumber = (source.OrderNumberMethod ?? source.GenerateOrderNumber)(source);
                purchaseOrder.ParentOrderGroupId = source.OrderGroupId;
            }

            purchaseOrder.AcceptChanges();
            return ((IOrderGroup)purchaseOrder).OrderLink;
        }

        /// <inheritdoc />
        public virtual OrderReference SaveAsPaymentPlan(IOrderGroup cart)
        {
            var source = AsOrderGroup(cart);
            var paymentPlan = source is Cart storedCart
                ? PurchaseOrderManager.GetNewPaymentPlanFromCart(storedCart)
                : CreateCopy<PaymentPlan>(source, OrderContext.Current.PaymentPlanClassInfo);

            paymentPlan.AcceptChanges();
            return ((IOrderGroup)paymentPlan).OrderLink;
        }

        /// <inheritdoc />
        /// <remarks>Nothing happens when there is no order group of the reference's type with its id.</remarks>
        public virtual void Delete(OrderReference orderLink)
        {
            if (orderLink == null)
            {
                throw new ArgumentNullException(nameof(orderLink));
            }

            var orderGroup = Load(orderLink.OrderType, orderLink.OrderGroupId);
            if (orderGroup == null)
            {
                return;
            }

            orderGroup.Delete();
            orderGroup.AcceptChanges();
            // A deleted cart is no longer the one the request shares.
            HttpContext.Current?.Items.Remove(RequestCartKey(orderLink.OrderGroupId));
        }

        /// <summary>
        /// Makes an unsaved copy of the order group, with its forms and addresses, in the class given, as
        /// <see cref="PurchaseOrderManager"/> does for carts.
        /// </summary>
        private T CreateCopy<T>(OrderGroup source, ClassInfo classInfo) where T : OrderGroup
        {
            var clone = (OrderGroup)source.Clone();
            clone.SetParent(clone);

            var copy = (T)classInfo.CreateInstance();
            copy.Initialize(clone);
            copy.Status = _orderOptions.NewOrderStatus;
            return copy;
        }

        private static OrderGroup Load(Type orderType, int orderGroupId)
        {
            return ForOrderType<OrderGroup>(orderType,
                () => RequestCart(orderGroupId),
                () => OrderContext.Current.Get<PurchaseOrder>(orderGroupId),
                () => OrderContext.Current.Get<PaymentPlan>(orderGroupId));
        }

        /// <summary>
        /// The cart of the id that a web request shares, loaded once a request and kept in the request's items under the key
        /// the back office's order helper keeps it (OrderHelper.GetShoppingCartById), so that a line one control adds to it
        /// is saved by another.
        /// </summary>
        private static Cart RequestCart(int orderGroupId)
        {
            var items = HttpContext.Current?.Items;
            string key = RequestCartKey(orderGroupId);
            var cart = items?[key] as Cart ?? OrderContext.Current.Get<Cart>(orderGroupId);
            if (items != null && cart != null)
            {
                items[key] = cart;
            }
            return cart;
        }

        private static string RequestCartKey(int orderGroupId)
        {
            return "OrderGroup_" + orderGroupId;
        }

        private static IEnumerable<OrderGroup> LoadByCustomerId(Type orderType, Guid customerId)
        {
            return ForOrderType<IEnumerable<OrderGroup>>(orderType,
                () => OrderContext.Current.LoadByCustomerId<Cart>(customerId),
                () => OrderContext.Current.LoadByCustomerId<PurchaseOrder>(customerId),
                () => OrderContext.Current.LoadByCustomerId<PaymentPlan>(customerId));
        }

        private static ClassInfo GetClassInfo(Type orderType)
        {
            return ForOrderType(orderType,
                () => OrderContext.Current.ShoppingCartClassInfo,
                () => OrderContext.Current.PurchaseOrderClassInfo,
                () => OrderContext.Current.PaymentPlanClassInfo);
        }

        /// <summary>
        /// Runs the function for the stored class of the order type: <see cref="ICart"/>, <see cref="IPurchaseOrder"/> or
        /// <see cref="IPaymentPlan"/>.
        /// </summary>
        private static T ForOrderType<T>(Type orderType, Func<T> cart, Func<T> purchaseOrder, Func<T> paymentPlan)
        {
            if (IsOfType<ICart>(orderType))
            {
                return cart();
            }
            if (IsOfType<IPurchaseOrder>(orderType))
            {
                return purchaseOrder();
            }
            if (IsOfType<IPaymentPlan>(orderType))
            {
                return paymentPlan();
            }
            throw new NotSupportedException($"Order groups of type {orderType} are not stored; use ICart, IPurchaseOrder or IPaymentPlan.");
        }

        private static bool IsOfType<T>(Type orderType)
        {
            return orderType != null && typeof(T).IsAssignableFrom(orderType);
        }

        private static OrderGroup AsOrderGroup(IOrderGroup order)
        {
            if (order == null)
            {
                throw new ArgumentNullException(nameof(order));
            }
            if (!(order is OrderGroup orderGroup))
            {
                throw new NotSupportedException("Only order groups loaded or created by the order repository can be saved.");
            }
            return orderGroup;
        }
    }
}
