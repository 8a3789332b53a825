using System.Web;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Provides extension methods for <see cref="OrderGroup"/>.
    /// </summary>
    public static class OrderGroupExtensions
    {
        /// <summary>
        /// Gets the HTML encoded customer name.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        /// <returns>Returns the html encoded customer name.</returns>
        public static string GetHtmlEncodedCustomerName(this OrderGroup orderGroup)
        {
            // Encodes for HTML output; the stored name is left unchanged.
            return HttpUtility.HtmlEncode(orderGroup.CustomerName);
        }
    }
}
