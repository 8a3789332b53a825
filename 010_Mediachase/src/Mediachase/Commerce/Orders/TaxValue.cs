using System;
using EPiServer.Commerce.Order;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A tax rate that applies to an order: its percentage, name and type.
    /// </summary>
    [Serializable]
    public class TaxValue : ITaxValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaxValue"/> class.
        /// </summary>
        public TaxValue()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxValue"/> class.
        /// </summary>
        public TaxValue(double percentage, string name, string displayName, TaxType taxType)
        {
            Percentage = percentage;
            Name = name;
            DisplayName = displayName;
            TaxType = taxType;
        }

        public double Percentage { get; set; }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        public TaxType TaxType { get; set; }
    }
}
