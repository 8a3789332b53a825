/*
 * Holds an order number and an email address as settable properties for the confirmation view,
 * beside an advertisement list; it has no logic of its own.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    [FriendlyName("Checkout Confirmation Step control")]
    public class CheckoutConfirmationStep : CheckoutControlBase
    {
        protected Advertises AdvertiseList;

        public string OrderNumber { get; set; }

        public string EmailAddress { get; set; }
    }
}
