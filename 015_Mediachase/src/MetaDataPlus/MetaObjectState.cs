namespace Mediachase.MetaDataPlus
{
    /// <summary>
    /// Values are explicit, 0 to 3, so Added is the default value.
    /// </summary>
    public enum MetaObjectState
    {
        Added = 0,
        Deleted = 1,
        Modified = 2,
        Unchanged = 3,
        /// <summary>
        /// An object not stored yet: the older name of Added.
        /// </summary>
        New = Added
    }
}
