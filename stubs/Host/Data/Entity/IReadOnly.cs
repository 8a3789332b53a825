// Stands in for the CMS host framework: an object that can be locked against changes.
namespace EPiServer.Data.Entity
{
    public interface IReadOnly
    {
        /// <summary>Gets whether the object is locked against changes.</summary>
        bool IsReadOnly { get; }

        /// <summary>Locks the object against changes.</summary>
        void MakeReadOnly();

        /// <summary>Makes a writable copy.</summary>
        object CreateWritableClone();
    }
}
