// Stands in for the CMS host framework: where a user interface plug-in is shown.
namespace EPiServer.PlugIn
{
    public enum PlugInArea
    {
        /// <summary>The administration menu.</summary>
        AdminMenu
    }
}
