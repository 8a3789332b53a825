/*
 * Lets a user create or edit a customer address inside a frame. On the first request it fills the
 * address-type grid and the country list, then loads an existing address (ObjectId) into the
 * fields. On save it validates the page, loads or initializes the entity, copies the fields back,
 * and then either updates it or creates it under ContactId. The state value uses either a dropdown
 * or a text box: BindStates picks which one is visible, and both BindData and save read whichever
 * is visible. BindDictionaries must run before BindData, because BindData ticks grid checkboxes
 * and selects a country in controls that BindDictionaries fills.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Globalization;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers ;
using Mediachase.Commerce.Customers;
using System.Configuration;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Shared;
using System.Linq;
using Mediachase.BusinessFoundation;
using System.Collections.Generic;

namespace Mediachase.Commerce.Manager.Apps.Customer.Modules
{
	public partial class AddressEdit : System.Web.UI.UserControl
	{
        /// <summary>
        /// Key of the appSettings entry whose value is preselected in the country list when the
        /// lists are first bound.
        /// </summary>
        private const string DEFAULT_COUNTRY_CODE = "DefaultCountryCode";
		#region Properties
		/// <summary>
		/// Contact that a new address is attached to; it is PrimaryKeyId.Empty when the query
		/// string has no ContactId, and only the create path reads it.
		/// </summary>
		protected PrimaryKeyId ContactId
		{
			get
			{
                PrimaryKeyId retVal = PrimaryKeyId.Empty;
				if (!String.IsNullOrEmpty(Request.QueryString["ContactId"]))
				{
                    retVal = PrimaryKeyId.Parse(Request.QueryString["ContactId"]);
				}
				return retVal;
			}
		}

        /// <summary>
        /// Address under edit, from the ObjectId query value; Empty means the form creates a new
        /// address, and both BindData and save branch on this.
        /// </summary>
        protected PrimaryKeyId AddressId
		{
			get
			{
                PrimaryKeyId retVal = PrimaryKeyId.Empty;
				if(!String.IsNullOrEmpty(Request.QueryString["ObjectId"]))
				{
                    retVal = PrimaryKeyId.Parse(Request.QueryString["ObjectId"]);
				}
				return retVal;
			}
		}

        /// <summary>
        /// Empty string when commandName is absent; a non-empty value makes save pass a serialized
        /// command to the close-frame script.
        /// </summary>
        protected string CommandName
        {
            get
            {
                string retVal = String.Empty;
                if (Request.QueryString["commandName"] != null)
                    retVal = Request.QueryString["commandName"];
                return retVal;
            }
        }
        #endregion

		/// <summary>
		/// Lists and field values are bound only on the first request, so posted input and checkbox
		/// state are not overwritten on postback; button text and images are set on every request.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if (!this.IsPostBack)
			{
				BindDictionaries();
				BindData();
			}

			BindButtons();

            // The Guid key is new on each request, so the key never matches an earlier
            // registration and the link block is registered again every time.
            Page.ClientScript.RegisterClientScriptBlock(this.GetType(), Guid.NewGuid().ToString("N"), String.Format("<link rel='stylesheet' type='text/css' href='{0}' />", CommerceHelper.GetAbsolutePath("~/Apps/MetaDataBase/styles/ibn.css")));
		}

		private void BindButtons()
		{
            SaveButton.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
            SaveButton.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
            CancelButton.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
            CancelButton.CustomImage = Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");

			CancelButton.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, string.Empty, false, true));
		}

		private void BindDictionaries()
		{
            string defaultCountryCode = ConfigurationManager.AppSettings[DEFAULT_COUNTRY_CODE];

			// Builds an Id/Name table from the AddressType enum, where Id is the item handle; the
			// grid's first cell later yields this Id when checkboxes are read, and Name is the
			// resource string after a non-breaking-space entity.
			DataTable table = new DataTable();
			table.Locale = CultureInfo.InvariantCulture;
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Name", typeof(string));

            foreach (var metaEnumItem in MetaEnum.GetItems(DataContext.Current.MetaModel.RegisteredTypes["AddressType"]))
			{
                DataRow row = table.NewRow();
				row["Id"] = metaEnumItem.Handle;
				row["Name"] = "&nbsp;" + CHelper.GetResFileString(metaEnumItem.Name);
				table.Rows.Add(row);
			}

			grdMain.DataSource = table.DefaultView;
			grdMain.DataBind();

            if (this.CountryList != null)
            {
                this.CountryList.DataSource = Mediachase.Commerce.Orders.Managers.CountryManager.GetCountries();
                this.CountryList.DataBind();

                // BindStates later filters states by this selection when no existing address
                // overrides it.
                CHelper.SafeSelect(this.CountryList, defaultCountryCode);
            }
		}

        private void BindData()
        {
            if (AddressId != PrimaryKeyId.Empty)
            {
                // If the load yields null, the form keeps only the dictionary binding, and
                // BindStates is not called.
                AddressEntity address = (AddressEntity)BusinessManager.Load("Address", AddressId);
                if (address != null)
                {
                    // Ticks each row whose first-cell Id appears in the address's types; for
                    // example, types [1, 3] tick the rows with Id 1 and 3 and leave the others
                    // unchecked.
                    List<int> addressTypes = new List<int>(address.AddressType);
                    foreach (DataGridItem item in grdMain.Items)
                    {
                        foreach (Control ctrl in item.Cells[1].Controls)
                        {
                            CheckBox chk = ctrl as CheckBox;
                            if (chk != null)
                            {
                                int addressId = int.Parse(item.Cells[0].Text);
                                if (addressTypes.Contains(addressId))
                                    chk.Checked = true;
                            }
                        }
                    }
                    this.Line1Text.Text = address.Line1;
                    this.Line2Text.Text = address.Line2;
                    this.NameText.Text = address.Name;
                    this.CityText.Text = address.City;
                    this.FirstNameText.Text = address.FirstName;
                    this.LastNameText.Text = address.LastName;
                    this.DayPhoneText.Text = address.DaytimePhoneNumber;
                    this.EveningPhoneText.Text = address.EveningPhoneNumber;
                    this.PostalCodeText.Text = address.PostalCode;
                    this.EmailText.Text = address.Email;
                    this.RegionCodeText.Text = address.RegionCode;
                    this.RegionnameText.Text = address.RegionName;

                    // The country must be selected before BindStates runs, since it filters by
                    // this selection; the visibility that BindStates sets then decides whether
                    // State goes to the dropdown (matched ignoring case) or to the text box.
                    CHelper.SafeSelect(this.CountryList, address.CountryCode);
                    BindStates();
                    if (this.StateList.Visible)
                    {
                        ManagementHelper.SelectListItem(this.StateList, address.State, StringComparer.OrdinalIgnoreCase);
                    }
                    else
                    {
                        this.StateText.Text = address.State;
                    }
                }
            }
            else
            {
                // A new address gets the states of the default country selected in
                // BindDictionaries.
                BindStates();
            }
        }
        #region Events
		/// <summary>
		/// A different country can switch the state input between the dropdown and the free-text
		/// box.
		/// </summary>
		protected void CountryList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			BindStates();
		}
		/// <summary>
		/// Collects the Ids of the ticked type rows; with none ticked the count is 0, the page is
		/// invalid, and save stops at Page.IsValid.
		/// </summary>
		protected void AddressTypeValidator_ServerValidate(object source, System.Web.UI.WebControls.ServerValidateEventArgs args)
		{
			List<int> addressTypes = new List<int>();
			foreach (DataGridItem item in grdMain.Items)
			{
				foreach (Control ctrl in item.Cells[1].Controls)
				{
					CheckBox chk = ctrl as CheckBox;
					if (chk != null && chk.Checked)
						addressTypes.Add(int.Parse(item.Cells[0].Text));
				}

			}
			args.IsValid = addressTypes.Count > 0;
		}
        /// <summary>
        /// Joins countries to StateProvince rows on CountryId and keeps rows whose country code
        /// matches the selection ignoring case. If any match, the dropdown is bound and shown and
        /// the text box hidden; if none, the reverse. When no country data comes back, the list is
        /// cleared but visibility stays as before.
        /// </summary>
        private void BindStates()
        {
            string countryCode = this.CountryList.SelectedValue;
            this.StateList.Items.Clear();
            Mediachase.Commerce.Orders.Dto.CountryDto dto = Mediachase.Commerce.Orders.Managers.CountryManager.GetCountries();
            if (dto != null && dto.Country != null && dto.Country.Count > 0)
            {
                var states = from c in dto.Country
                             join r in dto.StateProvince on c.CountryId equals r.CountryId
                             where string.Compare(c.Code, countryCode, StringComparison.OrdinalIgnoreCase) == 0
                             select r;
                // Count() runs the query once here, and DataBind enumerates it again.
                if (states != null && states.Count() > 0)
                {
                    this.StateList.DataSource = states;
                    this.StateList.DataBind();
                    this.StateList.Visible = true;
                    this.StateText.Visible = false;
                }
                else
                {
                    this.StateList.Visible = false;
                    this.StateText.Visible = true;
                }
            }
        }

		protected void SaveButton_ServerClick(object sender, System.EventArgs e)
		{
			Page.Validate();
			if (!Page.IsValid) return;

			// An existing Id reloads the stored entity so unedited properties keep their values;
			// otherwise a fresh entity is initialized.
			AddressEntity address = null;
			if(this.AddressId != PrimaryKeyId.Empty)
			{
                address = (AddressEntity)BusinessManager.Load("Address", AddressId);
			}
			else
			{
                address = BusinessManager.InitializeEntity<AddressEntity>("Address");
			}

			// A null entity is not saved: the Address_msg_Deleted message is shown and the parent
			// frame refreshed instead.
			if (address == null)
			{
				this.Messages.Text = Resources.Customer.Address_msg_Deleted;
				this.Messages.Visible = true;

				CommandHandler.RegisterRefreshParentFromFrameScript(this.Page, string.Empty);
				return;
			}

			List<int> addressTypes = new List<int>();
			foreach (DataGridItem item in grdMain.Items)
			{
				foreach (Control ctrl in item.Cells[1].Controls)
				{
					CheckBox chk = ctrl as CheckBox;
					if (chk != null && chk.Checked)
						addressTypes.Add(int.Parse(item.Cells[0].Text));
				}

			}
            // Types are read from the grid the same way as in the validator, which has already
            // ensured at least one entry.
            address.AddressType = addressTypes.ToArray();
			address.Line1 = this.Line1Text.Text;
			address.Line2 = this.Line2Text.Text;
			address.Name = this.NameText.Text;
			address.City = this.CityText.Text;
			address.FirstName = this.FirstNameText.Text;
			address.LastName = this.LastNameText.Text;
			address.DaytimePhoneNumber = this.DayPhoneText.Text;
			address.EveningPhoneNumber = this.EveningPhoneText.Text;
			address.PostalCode = this.PostalCodeText.Text;
			address.Email = this.EmailText.Text;
			address.RegionCode = this.RegionCodeText.Text;
			address.RegionName = this.RegionnameText.Text;

			// With no selected item, the entity's existing country code is kept.
			if (this.CountryList.SelectedItem != null) { address.CountryCode = this.CountryList.SelectedValue;}
			// State comes from whichever input BindStates left visible.
			if (this.StateList.Visible)
			{
				address.State = this.StateList.SelectedValue;
			}
			else
			{
				address.State = StateText.Text;
			}

			// ContactId is assigned only on create, so an update keeps the owner the entity was
			// loaded with.
			if (this.AddressId != PrimaryKeyId.Empty)
				BusinessManager.Update(address);
			else
			{
				address.ContactId = this.ContactId;
				BusinessManager.Create(address);
			}

			// Stays empty unless commandName is present; in that case it holds the serialized
			// command with an empty argument dictionary.
			string closeParam = string.Empty;

			// Check if a command need to be rebound
			if (!String.IsNullOrEmpty(CommandName))
			{
                CommandParameters partameters = new CommandParameters(CommandName);
                partameters.CommandArguments = new Dictionary<string, string>();
				closeParam = partameters.ToString();
			}

			CommandHandler.RegisterCloseOpenedFrameScript(Page, closeParam, true);
		}
		#endregion
	}
}
