using System.Web.UI;
using EPiServer.Web;
using EPiServer.UI.Admin.MasterPages;

namespace EPiServer.Business.Commerce.UI.MasterPages
{
    /// <summary>
    /// This is the base master page for all ASPX pages in the Commerce UI.
    /// </summary>
    public partial class CommerceAdminUI : EPiServerUI
    {
    }
}
