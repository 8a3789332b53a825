/*
 * Reusable address entry form. It holds the address input fields and fills the country drop-down
 * from the base class Countries data on the first load only.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Customers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress
{
    public class AddressForm : CheckoutControlBase 
    {        
        protected HtmlInputText Title;
        protected HtmlInputText FirstName;
        protected HtmlInputText LastName;
        protected HtmlInputText Company;
        protected HtmlInputText Email;
        protected HtmlInputText PhoneNumber;
        protected DropDownList CountryList;        
        protected HtmlInputText PostalCode;
        protected HtmlInputText Line1;
        protected HtmlInputText Line2;
        protected HtmlInputText Town;
        protected HtmlInputText County;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Binding only on the first request relies on view state to keep the country items
            // across postbacks; rebinding would also reset the chosen country.
            if(!IsPostBack)
            {
                BindCountries();
            }
        }

        private void BindCountries()
        {
            // When Countries is null the drop-down stays empty. Each item shows Name and posts
            // back Code.
            if(Countries != null)
            {
                CountryList.DataSource = Countries.Country;
                CountryList.DataTextField = "Name";
                CountryList.DataValueField = "Code";
                CountryList.DataBind();
            }
        }
    }
}
