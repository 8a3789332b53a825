/*
 * Declares a builder that creates the parts of an order group (forms, shipments, line items,
 * addresses, notes, payments and tax values) and exposes a sort order and a list of types.
 */
using System;

namespace EPiServer.Commerce.Order
{
    public interface IOrderGroupBuilder
    {
        int SortOrder { get; }

        Type[] ForType { get; }

        IOrderForm CreateOrderForm(IOrderGroup orderGroup);

        IShipment CreateShipment(IOrderGroup orderGroup);

        ILineItem CreateLineItem(string code, IOrderGroup orderGroup);

        IOrderAddress CreateOrderAddress();

        IOrderNote CreateOrderNote();

        IPayment CreatePayment();

        /// <summary>
        /// Overload that takes the payment type to create.
        /// </summary>
        IPayment CreatePayment(Type paymentType);

        ICreditCardPayment CreateCardPayment();

        ITaxValue CreateTaxValue();
    }
}
