using System.Collections.Generic;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Contains common operations for Welvoria.
    /// </summary>
    public interface ICommonHelper
    {
        /// <summary>
        /// Adds a product to the compare cookie.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <param name="mcId">The customer id.</param>
        /// <returns>The number of products to compare.</returns>
        int SetCompareCookie(string productId, string mcId);

        /// <summary>
        /// Removes a product from the compare cookie.
        /// </summary>
        /// <param name="productId">The product id.</param>
        /// <param name="mcId">The customer id.</param>
        /// <returns>The number of products left to compare.</returns>
        int RemoveProductFromCookie(string productId, string mcId);

        /// <summary>
        /// Gets the ids of the products to compare.
        /// </summary>
        /// <param name="mcId">The customer id.</param>
        /// <returns>A list of product ids.</returns>
        IList<int> GetCompareProductsIds(string mcId);

        /// <summary>
        /// Gets the number of products to compare.
        /// </summary>
        /// <param name="mcId">The customer id.</param>
        /// <returns>The number of products.</returns>
        int GetCompareProductsAmount(string mcId);
    }
}
