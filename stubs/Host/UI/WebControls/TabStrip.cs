// Stands in for the CMS host framework: a strip of tabs of the UI.
using System.Web.UI.WebControls;

namespace EPiServer.UI.WebControls
{
    public class TabStrip : WebControl
    {
    }
}
