// Stands in for the CMS host framework: the older factory of database access objects.
namespace EPiServer.Data.Providers
{
    /// <summary>
    /// The program only hands it on to a base class; nothing calls a member of it, so the
    /// stand-in declares none.
    /// </summary>
    public interface IDatabaseFactory
    {
    }
}
