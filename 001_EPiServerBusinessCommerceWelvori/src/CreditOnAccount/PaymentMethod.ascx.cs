/*
 * Checkout option for paying on account. ValidateData runs this control's validators and also
 * requires a current user, a customer contact and an organization. PreProcess builds an
 * OtherPayment for the whole order form total, converted from the site currency into the default
 * currency. PostProcess has nothing to do.
 */
using EPiServer.Common.Security;
using EPiServer.Common.Settings;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Website;
using Mediachase.Commerce.Website.BaseControls;
using System;
using System.Globalization;
using System.Linq;
using Currency = Mediachase.Commerce.Currency;
using Money = Mediachase.Commerce.Money;

namespace EPiServer.Business.Commerce.Welvoria.CreditOnAccount
{
    public partial class PaymentMethod : BaseStoreUserControl, IPaymentOption
    {
        /// <summary>
        /// Read once when the control is created, so ValidateData sees the user as of construction.
        /// </summary>
        private IUser _currentUser = DefaultSecurity.CurrentUser;

        #region IPaymentOption Members

        public bool ValidateData()
        {            
            // The validation group is the control's ID, so validators must use that group name.
            Page.Validate(ID);

            if (null == _currentUser)
            {
                return false;
            }

            var customerContact = CustomerContext.Current.CurrentContact;
            if (customerContact == null)
            {
                return false;
            }

            var organization = customerContact.ContactOrganization;
            if (organization == null)
            {
                return false;
            }

            // Page.Validate ran first, so IsValid reflects this group's validators.
            return Page.IsValid;            
        }

        public Payment PreProcess(OrderForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            Currency defaultCurrency = GetDefaultCurrency();

            OtherPayment payment = new OtherPayment();
            payment.BillingAddressId = form.BillingAddressId;
            // The form total is taken as being in the site's current currency and converted into
            // the default currency. The gateway later subtracts this converted amount from the
            // organization balance.
            payment.Amount = CurrencyFormatter.ConvertCurrency(new Money(form.Total, SiteContext.Current.Currency), defaultCurrency).Amount;
            
            return payment;
        }

        private static Currency GetDefaultCurrency()
        {
            var dto = CommonSettingsManager.GetSettingsDto();
            // Finds the common settings row named as the default currency code; when several
            // match, the first is used.
            SettingsDto.CommonSettingsRow[] rows = (SettingsDto.CommonSettingsRow[])dto.CommonSettings.Select(string.Format(CultureInfo.InvariantCulture, "Name='{0}'", CommonSettingsManager.SettingsNames.DefaultCurrencyCode));
            if (rows.Length > 0)
            {
                return new Currency(rows.FirstOrDefault().Value);
            }
            return null;
        }

        public bool PostProcess(OrderForm orderForm)
        {
            // No actions to complete
            return true;
        }

        #endregion
    }
}
