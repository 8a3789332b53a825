using System.Text.RegularExpressions;

namespace EPiServer.Business.Commerce.Welvoria
{
    /// <summary>
    /// Values the storefront's forms check their input against.
    /// </summary>
    public static class StoreConstants
    {
        /// <summary>
        /// An e-mail address: a local part, an at sign and a domain of at least two labels, without blanks.
        /// </summary>
        public static readonly Regex EmailValidationRegex = new Regex(@"^[\w!#$%&'*+/=?^`{|}~-]+(\.[\w!#$%&'*+/=?^`{|}~-]+)*@([\w-]+\.)+[\w-]{2,}$", RegexOptions.Compiled | RegexOptions.CultureInvariant);
    }
}
