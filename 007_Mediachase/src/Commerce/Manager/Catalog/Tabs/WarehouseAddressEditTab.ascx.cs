/*
 * Shows and edits the contact address of a warehouse held in a dictionary that is shared with the
 * host. LoadContext stores the warehouse found under "Warehouse". On the first load, Page_Load
 * copies its contact details into the text boxes. SaveChanges builds a warehouse from the box
 * values and writes it back under the same key. If LoadContext has not run before the first load,
 * _Warehouse is null and the boxes keep their markup defaults.
 */
using Mediachase.Commerce.Inventory;
using Mediachase.Web.Console.Common;
using Mediachase.Web.Console.Interfaces;
using System;
using System.Collections;
using System.Data;
using System.Web.UI;

namespace Mediachase.Commerce.Manager.Catalog.Tabs
{
    public partial class WarehouseAddressEditTab : Mediachase.Web.Console.BaseClasses.CatalogBaseUserControl, IAdminTabControl
    {
        const string _WarehouseString = "Warehouse";
        const string _WarehouseIdString = "WarehouseId";
        protected const string _ValidationGroup = "AddressMetaData";

        /// <summary>
        /// Set only by LoadContext and read only by BindForm.
        /// </summary>
        private IWarehouse _Warehouse = null;

        public int WarehouseId
        {
            get
            {
                // BindForm fills the boxes only when this query-string value is positive.
                return ManagementHelper.GetIntFromQueryString(_WarehouseIdString);
            }
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Binding only on the first request keeps a postback from overwriting the user's edits
            // with stored values.
            if (!Page.IsPostBack)
                BindForm();
        }

        private void BindForm()
        {
            // All three checks must hold, so a WarehouseId of 0 or a warehouse without contact
            // information leaves every box unfilled.
            if (WarehouseId > 0 && _Warehouse != null && _Warehouse.ContactInformation != null)
            {
                IWarehouseContactInformation warehouse = _Warehouse.ContactInformation;
                FirstName.Text = warehouse.FirstName;
                LastName.Text = warehouse.LastName;
                Organization.Text = warehouse.Organization;
                Line1.Text = warehouse.Line1;
                Line2.Text = warehouse.Line2;
                City.Text = warehouse.City;
                State.Text = warehouse.State;
                CountryCode.Text = warehouse.CountryCode;
                CountryName.Text = warehouse.CountryName;
                PostalCode.Text = warehouse.PostalCode;
                RegionCode.Text = warehouse.RegionCode;
                RegionName.Text = warehouse.RegionName;
                DayTimePhone.Text = warehouse.DaytimePhoneNumber;
                EveningPhone.Text = warehouse.EveningPhoneNumber;
                FaxNumber.Text = warehouse.FaxNumber;
                Email.Text = warehouse.Email;
            }
        }

        string GetFieldValue(DataRow row, string name)
        {
            // A database null becomes an empty string instead of the text of DBNull.
            if (row.IsNull(name)) return String.Empty;
            return row[name].ToString();
        }

        public void SaveChanges(IDictionary context)
        {
            IWarehouse _current = (IWarehouse)context[_WarehouseString];

            Warehouse warehouse = null;
            WarehouseContactInformation contact = null;
            // With no warehouse, both the warehouse and the contact are new. A warehouse without
            // contact keeps the warehouse and starts a blank contact. Otherwise both are built
            // from the existing objects.
            if (_current == null)
            {
                warehouse = new Warehouse();
                contact = new WarehouseContactInformation();
            }
            else
            {
                warehouse = new Warehouse(_current);
                if (_current.ContactInformation == null)
                    contact = new WarehouseContactInformation();
                else
                    contact = new WarehouseContactInformation(_current.ContactInformation);
            }

            // Every box is written, so clearing a box stores an empty string for that field.
            contact.FirstName = FirstName.Text;
            contact.LastName = LastName.Text;
            contact.Organization = Organization.Text;
            contact.Line1 = Line1.Text;
            contact.Line2 = Line2.Text;
            contact.City = City.Text;
            contact.State = State.Text;
            contact.CountryCode = CountryCode.Text;
            contact.CountryName = CountryName.Text;
            contact.PostalCode = PostalCode.Text;
            contact.RegionCode = RegionCode.Text;
            contact.RegionName = RegionName.Text;
            contact.DaytimePhoneNumber = DayTimePhone.Text;
            contact.EveningPhoneNumber = EveningPhone.Text;
            contact.FaxNumber = FaxNumber.Text;
            contact.Email = Email.Text;

            warehouse.ContactInformation = new WarehouseContactInformation(contact);

            // Replacing the entry means anything that reads the context after this call sees the
            // edited address.
            context[_WarehouseString] = new Warehouse(warehouse);
        }

        public void LoadContext(IDictionary context)
        {
            _Warehouse = (IWarehouse)context[_WarehouseString];
        }
        #region IValidationControl Members

        public string ValidationGroup
        {
            get
            {
                // The setter ignores its value, so this tab's validators always use this fixed
                // group.
                return _ValidationGroup;
            }
            set
            {
                // We do not need to set External Group name
            }
        }
        #endregion
    }
}
