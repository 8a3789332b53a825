// Stands in for the CMS host framework: an object that makes writable copies of itself.
namespace EPiServer.Data.Entity
{
    public interface IReadOnly<out T>
    {
        /// <summary>Makes a writable copy.</summary>
        T CreateWritableClone();
    }
}
