using EPiServer.Security;
using Mediachase.Commerce.Customers;
using System.Web;

namespace Mediachase.Commerce.Extensions
{
    /// <summary>
    /// Extension methods for extending the functionality of the <see cref="CustomerContact"/> class.
    /// </summary>
    public static class CustomerContactExtensions
    {
        /// <summary>
        /// Gets the customer's full name that ensured to be safe for use in HTML markup.
        /// If the full name contains any characters that would be treated as HTML elements and attributes by the browser, 
        /// they are replaced by character entities.
        /// </summary>
        /// <param name="customerContact">The customer contact instance.</param>
        /// <returns>The customer's full name.</returns>
        public static string GetHtmlEncodedFullName(this CustomerContact customerContact)
        {
            // A null FullName is returned as null, since HtmlEncode passes null through.
            return HttpUtility.HtmlEncode(customerContact.FullName);
        }

        /// <summary>
        /// Gets the customer's email that ensured to be safe for use in HTML markup.
        /// If the email contains any characters that would be treated as HTML elements and attributes by the browser, 
        /// they are replaced by character entities.
        /// </summary>
        /// <param name="customerContact">The customer contact instance.</param>
        /// <returns>The customer's email.</returns>
        public static string GetHtmlEncodedEmail(this CustomerContact customerContact)
        {
            // A null Email is returned as null. Encoding covers HTML text and quoted attributes,
            // not script or URL contexts.
            return HttpUtility.HtmlEncode(customerContact.Email);
        }
    }
}
