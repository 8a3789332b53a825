// Stands in for the CMS host framework: a toolbar button of the UI.
using System.Web.UI.WebControls;

namespace EPiServer.UI.WebControls
{
    public class ToolButton : Button
    {
    }
}
