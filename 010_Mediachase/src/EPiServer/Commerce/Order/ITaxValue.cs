using Mediachase.Commerce.Orders;

namespace EPiServer.Commerce.Order
{
    /// <summary>
    /// One tax rate entry: a percentage plus names and the kind of tax it applies to.
    /// </summary>
    public interface ITaxValue
    {
        /// <summary>
        /// Gets the percentage value.
        /// </summary>
        /// <value>The percentage.</value>
        double Percentage { get; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The name of the display.</value>
        string DisplayName { get; }

        /// <summary>
        /// Gets the type of the tax.
        /// </summary>
        /// <value>The type of the tax.</value>
        TaxType TaxType { get; }
    }
}
