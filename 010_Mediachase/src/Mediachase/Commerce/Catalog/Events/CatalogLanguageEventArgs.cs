namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// Event arguments that give access to catalog information.
    /// </summary>
    public class CatalogLanguageEventArgs : CatalogEventArgs
    {
        /// <summary>
        /// Gets the ID of the catalog.
        /// </summary>
        public int CatalogId { get; }

        /// <summary>
        /// A null change still gives a one-element list holding null, and CatalogId stays 0.
        /// </summary>
        public CatalogLanguageEventArgs(string eventName, CatalogChange change) : base(eventName, new []{change})
        {
            if (change == null)
            {
                return;
            }

            CatalogId = change.CatalogId;
        }
    }
}
