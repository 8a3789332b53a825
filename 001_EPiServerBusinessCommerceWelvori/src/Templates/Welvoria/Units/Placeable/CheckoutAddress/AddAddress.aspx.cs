/*
 * Add-address command for checkout, shown only to signed-in users. It gives the client script a
 * serialized blank address, with the user's email filled in when signed in, plus the address
 * service URL. It also picks a CSS class that depends on whether a preferred shipping address
 * exists.
 */
using System;
using System.Web.UI;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Web.Routing;
using Mediachase.Commerce.Security;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class AddAddress : CheckoutControlBase
    {
        protected AddressForm AddressFormControl;

        /// <summary>
        /// Set from markup; nothing in this class reads it.
        /// </summary>
        public bool IsShippingAddress
        {
            get;
            set;
        }

        protected string DefaultAddress
        {
            get
            {                
                // Signed-in users get a blank address that carries only their account email;
                // anonymous users get a fully blank one.
                if (IsAuthenticated)
                {
                    return new Address
                        {                            
                            Email = SecurityContext.Current.CurrentUser.Email
                        }.ToSerializableString();
                }
                else
                {                    
                    return new Address().ToSerializableString();
                }
            }
        }

        protected static string AddressServicePath
        {
            get
            {
                return UriSupport.ResolveUrlBySettings("~/Services/AddressService.svc/");
            }
        }

        /// <summary>
        /// enoAddDeliveryAddressButton when a preferred shipping address exists, otherwise
        /// enoDefaultAddressState.
        /// </summary>
        protected string GetCommandCssClass
        {
            get
            {
                if(GetPreferredShippingAddress() != null)
                {
                    return "enoAddDeliveryAddressButton";
                }
                return "enoDefaultAddressState";
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // Set before base.OnInit so the control is hidden from the start for anonymous
            // visitors.
            Visible = IsAuthenticated;
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            Page.RegisterClientScriptFile("jquery.addressForm.js", UriSupport.ResolveUrlBySettings("~/Templates/Welvoria/Scripts/jquery.addressForm.js"));
            base.OnLoad(e);
        }
    }
}
