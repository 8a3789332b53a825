// Stands in for the CMS host framework: the master page of the editing and admin UI pages.
using System.Web.UI;

namespace EPiServer.UI.Admin.MasterPages
{
    public class EPiServerUI : MasterPage
    {
    }
}
