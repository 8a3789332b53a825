// Stands in for the CMS host framework: a service that brings a database schema up to date at start-up.
namespace EPiServer.Data.SchemaUpdates
{
    /// <summary>
    /// The program registers its updaters as this type; nothing in the program calls a member of
    /// it, so the stand-in declares none.
    /// </summary>
    public interface ISchemaUpdater
    {
    }
}
