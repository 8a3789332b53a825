// Stands in for the CMS host framework: makes the objects that run commands on a database.
namespace EPiServer.Data.Providers
{
    /// <summary>
    /// The program only hands it on to its updaters' base class; nothing calls a member of it, so
    /// the stand-in declares none.
    /// </summary>
    public interface IDatabaseExecutorFactory
    {
    }
}
