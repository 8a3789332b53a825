/*
 * Builds the editing form for a customer-property criterion. One dropdown chooses the property,
 * others list countries, states and customer groups, and text fields hold the date range,
 * registration source, region and postal code. Edit either fills empty defaults for a new
 * criterion or, given a saved property name and value, restores that value into its field and
 * marks the matching dropdown items as selected. All values reach the view through ViewData keys
 * prefixed with the naming container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using EPiServer.Cms.Shell.UI.Components;
using EPiServer.Core;
using EPiServer.Framework.Localization;
using EPiServer.Web.Routing;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace EPiServer.Business.Commerce.UI.Controllers
{
    [Authorize(Roles = "CmsEditors")]
    public class CustomerPropertiesController : Controller
    {
        private const string BirthDate = "birthdate";
        private const string CustomerGroup = "customergroup";
        private const string RegistrationSource = "registrationsource";
        private const string Country = "country";
        private const string Region = "region";
        private const string AddressPostalCode = "addresspostalcode";
        private const string State = "state";

        public ActionResult Edit(string namingContainer, string propertyName, string propertyValue)
        {
            // This runs only for a fresh form, meaning a container name with no saved property or
            // value. Every key gets a blank or unselected default.
            if (!string.IsNullOrEmpty(namingContainer) && string.IsNullOrEmpty(propertyName) && string.IsNullOrEmpty(propertyValue))
            {
                ViewData[namingContainer + "FromDate"] = string.Empty;
                ViewData[namingContainer + "ToDate"] = string.Empty;
                ViewData[namingContainer + "RegistrationSource"] = string.Empty;
                ViewData[namingContainer + "Region"] = string.Empty;
                ViewData[namingContainer + "AddressPostalCode"] = string.Empty;
                ViewData[namingContainer + "PropertyName"] = GetProperties(string.Empty);
                ViewData[namingContainer + "Country"] = GetCountries(string.Empty);
                ViewData[namingContainer + "State"] = GetStates(string.Empty);
                ViewData[namingContainer + "CustomerGroup"] = GetCustomerGroups(string.Empty);
                ViewData["NamingContainer"] = namingContainer;
            }

            // This runs only when both a property name and a value are given. A name with an empty
            // value skips both branches, leaving ViewData without these keys.
            if (!string.IsNullOrEmpty(propertyName) && !string.IsNullOrEmpty(propertyValue))
            {
                // Values for dropdown-backed properties are held here and applied below, so their
                // list is rebuilt with the saved item selected. The other dropdowns are rebuilt
                // with nothing selected.
                var customerGroup = string.Empty;
                var country = string.Empty;
                var state = string.Empty;
                switch (propertyName)
                {
                    case BirthDate:
                        // A birth date holds a range as "from|to", so "2000-01-01|2010-12-31" sets
                        // FromDate to the first part and ToDate to the second. Any other number of
                        // parts leaves both date keys unset.
                        var dateRanges = propertyValue.Split('|');
                        if (dateRanges.Length == 2)
                        {
                            ViewData[namingContainer + "FromDate"] = dateRanges[0];
                            ViewData[namingContainer + "ToDate"] = dateRanges[1];
                        }
                        break;
                    case CustomerGroup:
                        customerGroup = propertyValue;
                        break;
                    case RegistrationSource:
                        ViewData[namingContainer + "RegistrationSource"] = propertyValue;
                        break;
                    case Country:
                        country = propertyValue;
                        break;
                    case Region:
                        ViewData[namingContainer + "Region"] = propertyValue;
                        break;
                    case AddressPostalCode:
                        ViewData[namingContainer + "AddressPostalCode"] = propertyValue;
                        break;
                    case State:
                        state = propertyValue;
                        break;
                }
                ViewData[namingContainer + "PropertyName"] = GetProperties(propertyName);
                ViewData[namingContainer + "Country"] = GetCountries(country);
                ViewData[namingContainer + "State"] = GetStates(state);
                ViewData[namingContainer + "CustomerGroup"] = GetCustomerGroups(customerGroup);
                ViewData["NamingContainer"] = namingContainer;
            }
            return View();
        }

        /// <summary>
        /// Lists the seven property options in a fixed order with localized text. A non-empty name
        /// must match exactly one option value, because Single throws when none or several match.
        /// </summary>
        private List<SelectListItem> GetProperties(string propertyName)
        {
            const string BirthDate = "birthdate";
            const string CustomerGroup = "customergroup";
            const string RegistrationSource = "registrationsource";
            const string Country = "country";
            const string Region = "region";
            const string AddressPostalCode = "addresspostalcode";
            const string State = "state";

            var properties = new List<SelectListItem>();
            properties.Add(new SelectListItem { Text = Translate(BirthDate), Value = BirthDate });
            properties.Add(new SelectListItem { Text = Translate(CustomerGroup), Value = CustomerGroup });
            properties.Add(new SelectListItem { Text = Translate(RegistrationSource), Value = RegistrationSource });
            properties.Add(new SelectListItem { Text = Translate(Country), Value = Country });
            properties.Add(new SelectListItem { Text = Translate(Region), Value = Region });
            properties.Add(new SelectListItem { Text = Translate(AddressPostalCode), Value = AddressPostalCode });
            properties.Add(new SelectListItem { Text = Translate(State), Value = State });

            if (!string.IsNullOrEmpty(propertyName))
            {
                properties.Single(p => p.Value.Equals(propertyName)).Selected = true;
            }

            return properties;
        }

        private List<SelectListItem> GetCountries(string country)
        {
            var countries = new List<SelectListItem>();
            var countryDto = CountryManager.GetCountries();
            foreach (var row in countryDto.Country.Rows.Cast<System.Data.DataRow>())
            {
                // Country items show the Name column but post back the Code column, so a saved
                // country value is a code.
                countries.Add(new SelectListItem { Text = row["Name"].ToString(), Value = row["Code"].ToString() });
            }

            if (country != string.Empty)
            {
                countries.Single(c => c.Value.Equals(country)).Selected = true;
            }
            return countries;
        }

        private List<SelectListItem> GetStates(string state)
        {
            var states = new List<SelectListItem>();
            var countryDto = CountryManager.GetCountries();
            foreach (var row in countryDto.StateProvince.Rows.Cast<System.Data.DataRow>())
            {
                // States use Name for both text and value, and the list includes every
                // StateProvince row rather than only those of a chosen country.
                states.Add(new SelectListItem { Text = row["Name"].ToString(), Value = row["Name"].ToString() });
            }

            if (state != string.Empty)
            {
                states.Single(s => s.Value.Equals(state)).Selected = true;
            }
            return states;
        }

        private List<SelectListItem> GetCustomerGroups(string customerGroup)
        {
            const string CustomerGroupMetaName = "ContactGroup";
            var groups = new List<SelectListItem>();
            // Customer groups are the items of the "ContactGroup" enum type in the business
            // foundation meta model, and each item's name serves as both text and value.
            var metaClass = DataContext.Current.MetaModel.RegisteredTypes[CustomerGroupMetaName];
            var customerGroups = MetaEnum.GetItems(metaClass);
            customerGroups.ToList().ForEach(c => groups.Add(new SelectListItem { Value = c.Name, Text = c.Name }));

            // As with countries and states, only a non-empty value is matched, and it must match
            // exactly one item.
            if (customerGroup != string.Empty)
            {
                groups.Single(g => g.Value.Equals(customerGroup)).Selected = true;
            }

            return groups;
        }

        private string Translate(string key)
        {
            const string Route = "/Commerce/visitorgroups/customerpropertiescriterion/";
            // Keys are appended to a fixed resource path, so "birthdate" reads
            // "/Commerce/visitorgroups/customerpropertiescriterion/birthdate".
            return LocalizationService.Current.GetString(Route + key);
        }
    }
}
