namespace Mediachase.Search.Extensions
{
    /// <summary>
    /// The base of the catalog indexers, which write catalog entries into the index.
    /// </summary>
    public abstract class BaseCatalogIndexBuilder
    {
        /// <summary>
        /// The names of the fields every catalog entry document has. They are lower case, as the
        /// providers write field names.
        /// </summary>
        public static class FieldConstants
        {
            public const string Id = "_id";
            public const string Language = "_lang";
            public const string Catalog = "_catalog";
            public const string Node = "_node";
            public const string Outline = "_outline";
            public const string MetaClass = "_metaclass";
            public const string ClassType = "_classtype";
            public const string IsActive = "_isactive";
            public const string AllowPreorder = "allowpreorder";
            public const string PreorderAvailableDate = "preorderavailabledate";
            public const string StartDate = "startdate";
            public const string EndDate = "enddate";
            public const string Content = "_content";
        }
    }
}
