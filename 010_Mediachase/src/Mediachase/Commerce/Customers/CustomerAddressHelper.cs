namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// Helpers the back office uses to show and compare customer addresses.
    /// </summary>
    public static class CustomerAddressHelper
    {
        /// <summary>
        /// Gets the address as lines of text, as <see cref="CustomerAddress.GetAddressString"/> gives it.
        /// </summary>
        public static string GetAddressString(CustomerAddress address)
        {
            return address == null ? string.Empty : address.GetAddressString();
        }

        /// <summary>
        /// Tells whether two addresses hold the same editable values, as <see cref="CustomerAddress.Equals(object)"/>
        /// compares them; two missing addresses are equal.
        /// </summary>
        public static bool CheckAddressesEquality(CustomerAddress address1, CustomerAddress address2)
        {
            return address1 == null ? address2 == null : address1.Equals(address2);
        }
    }
}
