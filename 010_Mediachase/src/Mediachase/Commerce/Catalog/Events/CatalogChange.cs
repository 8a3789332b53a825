namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// LanguageConfigurationChanged does not depend on ChangeType. With both flags on, one Modified
    /// change with it set yields an updated event and a language event.
    /// </summary>
    public class CatalogChange
    {
        public CatalogChange(ChangeType changeType, int catalogId, bool languageConfigurationChanged)
        {
            ChangeType = changeType;
            CatalogId = catalogId;
            LanguageConfigurationChanged = languageConfigurationChanged;
        }

        /// <summary>
        /// Gets the type of the change that was made.
        /// </summary>
        /// <value>The type of the change.</value>
        public ChangeType ChangeType { get; }
        /// <summary>
        /// Gets the id of the catalog.
        /// </summary>
        /// <value>The id of the catalog.</value>
        public int CatalogId { get; }

        public bool LanguageConfigurationChanged { get; }
    }
}
