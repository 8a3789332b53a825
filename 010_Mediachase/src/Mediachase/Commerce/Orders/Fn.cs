/*
 * Declares an internal delegate that builds an IPayment for a given implementation type.
 */
using System;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    internal delegate IPayment PaymentFactory(Type implementationType);
}
