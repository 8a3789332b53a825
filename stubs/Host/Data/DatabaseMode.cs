// Stands in for the CMS host framework: whether the database may be written to.
namespace EPiServer.Data
{
    /// <summary>
    /// Whether the database may be written to.
    /// </summary>
    public enum DatabaseMode
    {
        /// <summary>Reads and writes are allowed.</summary>
        ReadWrite,
        /// <summary>Only reads are allowed.</summary>
        ReadOnly
    }
}
