/*
 * Gives the mini basket markup three addresses: a basket service URL resolved through site
 * settings, and two page links read from start page properties.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    using EPiServer;
    using EPiServer.Business.Commerce.Welvoria.Helpers;

    public class Basket : ControlBase
    {
        protected static string MiniCartWSPath
        {
            get { return UriSupport.ResolveUrlBySettings("~/Services/MiniCartService.svc/"); }
        }

        protected string ShoppingCartPath
        {
            get
            {
                return GetPageLinkValueFromStartPage("ShoppingBasketPage");
            }
        }

        protected string CheckoutPath
        {
            get
            {
                // Company accounts go to the company checkout page and all other visitors to the
                // standard one, checked again on every read of the property.
                if (ProfileHelper.IsCompanyAccount)
                {
                    return GetPageLinkValueFromStartPage("CompanyCheckoutPage");
                }
                else
                {
                    return GetPageLinkValueFromStartPage("CheckoutPage");
                }
            }
        }
    }
}
