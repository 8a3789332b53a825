/*
 * Declares a factory that creates order group parts for a given order group. BuilderFor returns an
 * IOrderGroupBuilder for that group. The other methods mirror the builder's creation methods, but
 * each also takes the order group, even where the builder's counterpart takes no arguments.
 */
using System;

namespace EPiServer.Commerce.Order
{
    public interface IOrderGroupFactory
    {
        IOrderGroupBuilder BuilderFor(IOrderGroup orderGroup);

        IOrderForm CreateOrderForm(IOrderGroup orderGroup);

        IShipment CreateShipment(IOrderGroup orderGroup);

        ILineItem CreateLineItem(string code, IOrderGroup orderGroup);

        IOrderAddress CreateOrderAddress(IOrderGroup orderGroup);

        IOrderNote CreateOrderNote(IOrderGroup orderGroup);

        IPayment CreatePayment(IOrderGroup orderGroup);

        IPayment CreatePayment(IOrderGroup orderGroup, Type paymentType);

        ICreditCardPayment CreateCardPayment(IOrderGroup orderGroup);

        ITaxValue CreateTaxValue(IOrderGroup orderGroup);
    }
}
