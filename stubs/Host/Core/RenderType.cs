// Stands in for the CMS host framework: where a property control is shown.
namespace EPiServer.Core
{
    public enum RenderType
    {
        Default = 0,
        EditPanel = 2
    }
}
