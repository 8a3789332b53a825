using Mediachase.Commerce.Engine.Events;

namespace Mediachase.Commerce.Catalog.Events
{
    /// <summary>
    /// Base class for arguments that give access to generic information about catalog events.
    /// </summary>
    public abstract class CatalogSystemEventArgs : FrameworkEventArgs
    {
        /// <summary>
        /// Lower-case names for eventName. The constructor below does not check that eventName is
        /// one of them.
        /// </summary>
        public const string UpdatingEventName = "updating";
        public const string UpdatedEventName = "updated";
        public const string DeletedEventName = "deleted";
        public const string UpdatedLanguageEventName = "languageupdated";
        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogSystemEventArgs" /> class.
        /// </summary>
        public CatalogSystemEventArgs(string eventName)
            : base(eventName)
        {
        }
    }
}
