// Stands in for the CMS host framework: one tab of a tab strip.
using System.Web.UI.WebControls;

namespace EPiServer.UI.WebControls
{
    public class Tab : WebControl
    {
    }
}
