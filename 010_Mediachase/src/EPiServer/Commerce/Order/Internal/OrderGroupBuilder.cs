/*
 * Creates concrete order objects (carts, purchase orders, payment plans, forms, shipments, line
 * items, payments, addresses, notes and tax values) for both IOrderGroupBuilder and IOrderFactory,
 * each registered as transient. Methods that take an order group accept only an OrderGroup
 * instance and link the new object to it before returning. The overloads without one return
 * unlinked objects. Nothing is stored between calls.
 */
using System;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// The order group builder needed for creating instances of order objects.
    /// </summary>
    /// <remarks>
    /// This general implementation is expected to be extended once inheriting from the OrderGroup class if the developer
    /// wants to building custom OrderForm, OrderShipment, LineItem, and PaymentMethod.
    /// As the <see cref="IOrderFactory"/>, it creates the same objects with no order group: a form, shipment or line item
    /// takes its order group from the collection it is added to.
    /// </remarks>
    [ServiceConfiguration(typeof(IOrderGroupBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    [ServiceConfiguration(typeof(IOrderFactory), Lifecycle = ServiceInstanceScope.Transient)]
    public class OrderGroupBuilder : IOrderGroupBuilder, IOrderFactory
    {
        /// <summary>
        /// Reports a sort order of 0 and, through ForType, the concrete Cart, PurchaseOrder and
        /// PaymentPlan types.
        /// </summary>
        public int SortOrder => 0;

        public Type[] ForType => new[] {typeof(Cart), typeof(PurchaseOrder), typeof(PaymentPlan)};

        public IOrderForm CreateOrderForm(IOrderGroup orderGroup)
        {
            // Any IOrderGroup that isn't an OrderGroup, for example an InMemoryPurchaseOrder, gets
            // an ArgumentException naming the orderGroup parameter. CreateShipment and
            // CreateLineItem follow the same rule.
            if (orderGroup is OrderGroup group)
            {
                var orderForm = new OrderForm();
                orderForm.SetParentOrderGroup(group);
                return orderForm;
            }
            throw new ArgumentException("The order group type must be an instance of " + typeof(OrderGroup).FullName, nameof(orderGroup));
        }

        public IShipment CreateShipment(IOrderGroup orderGroup)
        {
            if (orderGroup is OrderGroup group)
            {
                var shipment = new Mediachase.Commerce.Orders.Shipment();
                shipment.SetParentOrderGroup(group);
                return shipment;
            }
            throw new ArgumentException("The order group type must be an instance of " + typeof(OrderGroup).FullName, nameof(orderGroup));
        }

        public ILineItem CreateLineItem(string code, IOrderGroup orderGroup)
        {
            if (orderGroup is OrderGroup group)
            {
                var lineItem = new LineItem { Code = code };
                lineItem.SetParentOrderGroup(group);
                return lineItem;
            }

            throw new ArgumentException("The order group type must be an instance of " + typeof(OrderGroup).FullName, nameof(orderGroup));
        }

        public IOrderAddress CreateOrderAddress()
        {
            return new OrderAddress();
        }

        public IOrderNote CreateOrderNote()
        {
            // Notes are created as OrderActivity, which derives from OrderNote and adds an event
            // type and a channel, both left unset here.
            return new OrderActivity();
        }

        public IPayment CreatePayment()
        {
            return new OtherPayment();
        }

        public IPayment CreatePayment(Type paymentType)
        {
            // ActivatorUtilities picks a constructor of paymentType and fills its parameters from
            // the current service locator. If the created type doesn't implement IPayment, the as
            // cast returns null instead of throwing.
            return ActivatorUtilities.CreateInstance(ServiceLocator.Current, paymentType) as IPayment;
        }

        public ICreditCardPayment CreateCardPayment()
        {
            return new CreditCardPayment();
        }

        public ITaxValue CreateTaxValue()
        {
            return new TaxValue();
        }

        public ICart CreateCart(Guid customerId, string name)
        {
            // The Cart constructor takes the name before the customer id, the reverse of this
            // method's parameter order.
            return new Cart(name, customerId);
        }

        public IPurchaseOrder CreatePurchaseOrder(Guid customerId)
        {
            return new PurchaseOrder(customerId);
        }

        public IPaymentPlan CreatePaymentPlan(Guid customerId, string name)
        {
            // PaymentPlan takes only the customer id, so the name is set by the initializer after
            // construction.
            return new PaymentPlan(customerId) { Name = name };
        }

        /// <summary>
        /// These overloads create the same types as the ones above but never link a parent order
        /// group.
        /// </summary>
        public IOrderForm CreateOrderForm()
        {
            return new OrderForm();
        }

        public IShipment CreateShipment()
        {
            return new Mediachase.Commerce.Orders.Shipment();
        }

        public ILineItem CreateLineItem(string code)
        {
            return new LineItem { Code = code };
        }
    }
}
