// Stands in for the CMS host framework: the service that tells the mode of the database.
namespace EPiServer.Data
{
    /// <summary>
    /// Tells whether the database may be written to.
    /// </summary>
    public interface IDatabaseMode
    {
        /// <summary>Gets the mode of the database.</summary>
        DatabaseMode DatabaseMode { get; }
    }
}
