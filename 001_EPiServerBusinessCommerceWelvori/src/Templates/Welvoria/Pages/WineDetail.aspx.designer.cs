using System.Web.UI.WebControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages
{
    public partial class WineDetail
    {
        protected PlaceHolder ProductInfoHolder;
    }
}
