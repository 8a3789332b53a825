// Stands in for the CMS host framework: the editor dialog that previews dynamic content.
namespace EPiServer.UI.Editor.Dialogs
{
    public class DynamicContentPreview : SystemPageBase
    {
    }
}
