using System.Web.UI.WebControls;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages
{
    public partial class ShoppingBasket
    {
        protected ShoppingBasketHeader HeaderPanel;
        protected ShoppingBasketItemList ItemListControl;
        protected BasketPromotion PromotionControl;
        protected BasketSummary SummaryControl;
        protected YouMayAlsoLike YouMayAlsoLikeControl;
        protected LinkButton UpdateBasket;
        protected LinkButton GotoCheckout;
    }
}
