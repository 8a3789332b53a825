/*
 * Creates the parts of an order group (line items, forms, shipments, payments, addresses, notes
 * and tax values) by passing each request to the builder registered for the group's exact runtime
 * type. The constructor indexes the injected builders by every type each one claims and keeps the
 * highest SortOrder per type. Each create method then looks up that builder and forwards to it,
 * passing the order group where the builder's method takes one.
 */
using EPiServer.Commerce.Order;
using EPiServer.ServiceLocation;
using System.Collections.Generic;

namespace EPiServer.Commerce.Orders.Internal
{
    [ServiceConfiguration(typeof(IOrderGroupFactory), Lifecycle = ServiceInstanceScope.Transient)]
    public class OrderGroupFactory : IOrderGroupFactory
    {
        private readonly IDictionary<System.Type, IOrderGroupBuilder> _builders;

        public OrderGroupFactory(IEnumerable<IOrderGroupBuilder> builders)
        {
            _builders = new Dictionary<System.Type, IOrderGroupBuilder>();
            foreach (var builder in builders)
            {
                foreach (var type in builder.ForType)
                {
                    // The first builder seen for a type is stored, and a later one replaces it
                    // only with a strictly higher SortOrder. For example, A (10) and B (20) for
                    // the same type leave B, while A (20) and B (20) leave whichever was
                    // enumerated first.
                    if (!_builders.TryGetValue(type, out var found))
                    {
                        _builders.Add(type, builder);
                    }
                    else if (found.SortOrder < builder.SortOrder)
                    {
                        _builders[type] = builder;
                    }
                }
            }
        }

        public IOrderGroupBuilder BuilderFor(IOrderGroup orderGroup)
        {
            // The lookup uses the exact type only. A subclass of a registered type finds nothing,
            // and an unregistered type throws KeyNotFoundException.
            return _builders[orderGroup.GetType()];
        }

        public ICreditCardPayment CreateCardPayment(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateCardPayment();
        }

        public ILineItem CreateLineItem(string code, IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateLineItem(code, orderGroup);
        }

        public IOrderAddress CreateOrderAddress(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateOrderAddress();
        }

        public IOrderForm CreateOrderForm(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateOrderForm(orderGroup);
        }

        public IOrderNote CreateOrderNote(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateOrderNote();
        }

        public IPayment CreatePayment(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreatePayment();
        }

        public IPayment CreatePayment(IOrderGroup orderGroup, System.Type paymentType)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreatePayment(paymentType);
        }

        public IShipment CreateShipment(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateShipment(orderGroup);
        }

        public ITaxValue CreateTaxValue(IOrderGroup orderGroup)
        {
            var builder = BuilderFor(orderGroup);
            return builder.CreateTaxValue();
        }
    }
}
