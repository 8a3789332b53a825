using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using EPiServer.Core;
using System.Web.Security;
using System.Security.Cryptography;

using Mediachase.Commerce.Customers;
using Mediachase.BusinessFoundation.Common;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;

using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using Mediachase.Commerce.Website.Helpers;


namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage
{
    [FriendlyName("company account")]
    public class EditCompanyAccount : CompanyProfileControlBase
    {
        public event SaveHandler SaveSettings;
        public event CancelHandler CancelSettings;

        protected TextBox CompanyNameText;
        protected RequiredFieldValidator RequiredCompanyText;
        protected RegularExpressionValidator CompanyNameHtmlAndScriptAreNotAllowed;
        protected DropDownList BusinessCategoryList;
        protected LinkButton SaveCommand;
        protected LinkButton CancelCommand;

        private Mediachase.Commerce.Customers.Organization _companyContact;

        /// <summary>
        /// Null when there is no current contact; every method below checks for that before
        /// touching it. Read once, so the save changes and saves one organization.
        /// </summary>
        private Mediachase.Commerce.Customers.Organization CompanyContact
        {
            get
            {
                return _companyContact ?? (_companyContact = (CurrentCustomerContact != null) ? CurrentCustomerContact.ContactOrganization : null);
            }
        }

        private void BindData()
        {
            this.CompanyNameText.Text = (CompanyContact == null) ? string.Empty : CompanyContact.Name;
            this.BindBusinessCategoryListData();
        }

        private void BindBusinessCategoryListData()
        {
            if (CompanyContact == null)
            {
                return;
            }

            MetaFieldType metaFieldType = EntityObjectHelper.GetEntityPropertyMetaFieldType(CompanyContact, "BusinessCategory");
            if (metaFieldType.EnumItems == null)
            {
                return;
            }
            this.BusinessCategoryList.DataSource = metaFieldType.EnumItems;
            this.BusinessCategoryList.DataBind();
            // Index 0 is a "no value" placeholder, so a saved index of 0 means no category.
            this.BusinessCategoryList.Items.Insert(0, string.Format("[ {0} ]",
                Translate("/Welvoria/CompanyProfile/EditCompanyAccount/NoValueBusinessCategory")));
            // Selects the saved category.
            this.BusinessCategoryList.SelectedValue = CompanyContact.BusinessCategory;
        }

        private void UpdateCompanyContact()
        {
            if (CompanyContact == null)
            {
                return;
            }

            // The name is taken as typed; the validators on the page are the only checks on it.
            CompanyContact.Name = this.CompanyNameText.Text;
            // Saves the item's text, not its value; the placeholder at index 0 stores null.
            CompanyContact.BusinessCategory = (this.BusinessCategoryList.SelectedIndex > 0) ? this.BusinessCategoryList.SelectedItem.Text : null;

            CompanyContact.SaveChanges();
        }

        protected override void OnInit(EventArgs e)
        {
            // A new token is set in the cookie only on a first load; postbacks keep it, and the form
            // carries it, so Save can check it.
            if (!IsPostBack)
            {
                // Generate the anti-forgery token in post-get request.
                CookieHelper.Set("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey());
            }

            // Hidden by default; the parent shows it when the user asks to edit.
            this.Visible = false;

            if (CompanyContact != null)
            {
                // Binding in OnInit, before view state loads, lets posted values override these
                // defaults on postback.
                BindData();
            }

            base.OnInit(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The form carries the cookie's current token in its view state, for Save to check.
            ViewState["AntiForgery"] = CookieHelper.Get("AntiForgery");

            base.OnPreRender(e);
        }

        protected void SaveCommand_Click(object sender, EventArgs e)
        {
            // A missing or invalid token in the form's view state (a post from another site carries
            // the cookie but not the form's token) skips the whole save without any message and
            // leaves the token as it was.
            if (AntiForgeryHelper.Instance.IsValid((string)ViewState["AntiForgery"]))
            {
                // The token is checked before validation; a failed validation still renews the
                // token below.
                if (Page.IsValid)
                {
                    // Update company account
                    UpdateCompanyContact();

                    // Stop displaying if user updates profile.
                    this.Visible = false;
                    if (SaveSettings != null)
                    {
                        SaveSettings(sender, e);
                    }
                }

                // Reset the anti-forgery token in post-get-redirect.
                CookieHelper.Set("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey());
            }
        }

        protected void CancelCommand_Click(object sender, EventArgs e)
        {
            // Stop displaying if user cancels.
            this.Visible = false;
            if (CancelSettings != null)
            {
                CancelSettings(sender, e);
            }
        }

        public delegate void SaveHandler(object sender, EventArgs e);

        public delegate void CancelHandler(object sender, EventArgs e);
    }
}
