/*
 * Code-behind that reuses the platform's dynamic content preview dialog and only declares the
 * head, form and script manager controls of its markup.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace EPiServer.Business.Commerce.UI.Edit
{
    public class DynamicContentPreview : global::EPiServer.UI.Editor.Dialogs.DynamicContentPreview
    {
        protected HtmlHead Head1;
        protected HtmlForm Form1;
        protected ScriptManager ScriptManager1;
    }
}
