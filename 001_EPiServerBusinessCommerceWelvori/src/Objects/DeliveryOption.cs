/*
 * One shipping choice at checkout, with its cost held both as display text and as a decimal
 * amount.
 */
using System;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class DeliveryOption
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Cost { get; set; }
        public decimal CostAmount { get; set; }
        public bool IsSelected { get; set; }
    }
}
