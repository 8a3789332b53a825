namespace EPiServer.Business.Commerce.Services
{
    /// <summary>
    /// What a storefront comment is written on.
    /// </summary>
    public enum CommentEntityType
    {
        /// <summary>A product page.</summary>
        Product,

        /// <summary>A catalog entry.</summary>
        Catalog
    }
}
