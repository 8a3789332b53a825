/*
 * Shows company details. Its edit command hides the control and then raises EditSettings, so a
 * listener can show an editing form in its place.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;


namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CompanyProfile.CompanyPage
{
    [FriendlyName("Details about company")]
    public class CompanyDetails : CompanyProfileControlBase
    {
        public event EditSettingsHandler EditSettings;

        protected LinkButton EditSettingsCommand;

        protected int CompanyMembers
        {
            get
            {
                // Zero when there is no current contact. Otherwise it counts the organization's
                // contacts, which needs ContactOrganization to be non-null.
                return (CurrentCustomerContact != null) ? CurrentCustomerContact.ContactOrganization.Contacts.Count() : 0;
            }
        }

        protected void EditSettingsCommand_Click(object sender, EventArgs e)
        {
            // Stop displaying if user updates profile.
            this.Visible = false;
            // With no subscriber, the click only hides the control.
            if (EditSettings != null)
            {
                EditSettings(sender, e);
            }
        }

        public delegate void EditSettingsHandler(object sender, EventArgs e);
    }
}
