// Stands in for the CMS host framework: runs the scripts of a schema update.
namespace EPiServer.Data.SchemaUpdates
{
    /// <summary>
    /// The program only hands it on to its updaters' base class; nothing calls a member of it, so
    /// the stand-in declares none.
    /// </summary>
    public class ScriptExecutor
    {
    }
}
