// Stands in for the CMS host framework: the table of shell modules a view model is made for.
namespace EPiServer.Shell.Modules
{
    public class ModuleTable
    {
    }
}
