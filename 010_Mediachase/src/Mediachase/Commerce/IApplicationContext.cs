namespace Mediachase.Commerce
{
    /// <summary>
    /// Application-level switches read during catalog processing.
    /// </summary>
    public interface IApplicationContext
    {
        /// <summary>
        /// Gets a value indicating whether this instance has content model types.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has content model types; otherwise, <c>false</c>.
        /// </value>
        bool HasContentModelTypes { get; }

        /// <summary>
        /// When true, version synchronization is turned off.
        /// </summary>
        bool DisableVersionSync { get; }
    }
}
