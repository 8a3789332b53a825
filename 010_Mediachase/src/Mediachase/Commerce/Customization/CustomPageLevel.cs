namespace Mediachase.Commerce.Customization
{
    /// <summary>
    /// Enumerator which determines the level of the Customization Path
    /// </summary>
    public enum CustomPageLevel
    {
        /// <summary>
        /// Disk (NOT VALID)
        /// </summary>
        Disk = -1,
        /// <summary>
        /// Global
        /// </summary>
        Global = 0,
        /// <summary>
        /// User
        /// </summary>
        User = 2,
    }
}
