namespace Mediachase.Commerce.Storage
{
    /// <summary>
    /// An object that can copy itself together with the objects it owns.
    /// </summary>
    public interface IDeepCloneable
    {
        /// <summary>
        /// Returns a copy of this object and of everything it owns.
        /// </summary>
        object DeepClone();
    }
}
