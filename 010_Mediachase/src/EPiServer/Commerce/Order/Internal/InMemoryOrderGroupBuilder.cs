using EPiServer.ServiceLocation;
using System;

namespace EPiServer.Commerce.Order.Internal
{
    /// <summary>
    /// Create and initialize purchase order and inner objects
    /// </summary>
    [ServiceConfiguration(typeof(IOrderGroupBuilder))]
    public class InMemoryOrderGroupBuilder : IOrderGroupBuilder
    {
        public int SortOrder
        {
            get
            {
                return 0;
            }
        }

        public Type[] ForType
        {
            get
            {
                // This builder serves both in-memory group types.
                return new[] { typeof(InMemoryOrderGroup), typeof(InMemoryPurchaseOrder) };
            }
        }

        /// <summary>
        /// Not supported by the in-memory builder.
        /// </summary>
        /// <returns></returns>
        public ICreditCardPayment CreateCardPayment()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a new instance of the record <see cref="InMemoryLineItem"/> representing a class that implements <see cref="ILineItem">ILineItem</see>
        /// </summary>
        /// <param name="code"></param>
        /// <param name="orderGroup"></param>
        /// <returns></returns>
        public ILineItem CreateLineItem(string code, IOrderGroup orderGroup)
        {
            var line = new InMemoryLineItem { Code = code };
            line.SetParentOrderGroup(orderGroup);
            return line;
        }

        /// <summary>
        /// Creates a new instance of a class that implements the <see cref="IOrderAddress">IOrderAddress</see> interface
        /// </summary>
        /// <returns></returns>
        public IOrderAddress CreateOrderAddress()
        {
            return new InMemoryOrderAddress();
        }

        /// <summary>
        /// Creates a new instance of a class that implements the <see cref="IOrderForm">IOrderForm</see> interface
        /// </summary>
        /// <param name="orderGroup"></param>
        /// <returns></returns>
        public IOrderForm CreateOrderForm(IOrderGroup orderGroup)
        {
            // The parent must be set on the default shipment as well, since the form constructor
            // creates it without one.
            var form = new InMemoryOrderForm();
            form.SetParentOrderGroup(orderGroup);
            foreach (var shipment in form.Shipments)
            {
                ((InMemoryShipment)shipment).SetParentOrderGroup(orderGroup);
            }

            return form;
        }

        /// <summary>
        /// Not supported by the in-memory builder.
        /// </summary>
        /// <returns></returns>
        public IOrderNote CreateOrderNote()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Creates a new instance of a class that implements the <see cref="IPayment">IOrderPayment</see> interface
        /// </summary>
        /// <returns></returns>
        public IPayment CreatePayment()
        {
            return new InMemoryPayment();
        }

        /// <summary>
        /// Create a payment for custom payment type.
        /// </summary>
        /// <param name="paymentType"></param>
        /// <returns></returns>
        public IPayment CreatePayment(Type paymentType)
        {
            // The requested type is ignored; a plain in-memory payment is always returned.
            return new InMemoryPayment();
        }

        /// <summary>
        /// Creates a new instance of a class that implements the <see cref="IShipment">IShipment</see> interface
        /// </summary>
        /// <param name="orderGroup"></param>
        /// <returns></returns>
        public IShipment CreateShipment(IOrderGroup orderGroup)
        {
            var shipment = new InMemoryShipment();
            shipment.SetParentOrderGroup(orderGroup);
            return shipment;
        }

        /// <summary>
        /// Not supported by the in-memory builder.
        /// </summary>
        /// <returns></returns>
        public ITaxValue CreateTaxValue()
        {
            throw new NotSupportedException();
        }
    }
}
