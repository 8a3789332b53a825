/*
 * Settles a checkout payment by charging it to the account of the shopper's organization.
 * ProcessPayment requires a payment, a logged-in user, a customer contact and an organization, and
 * returns false with a localized message when one is missing. It then subtracts the payment from
 * the organization's Amount, refuses when that passes LimitDebtAmount, and saves the new balance.
 * The constant names the parameter the configuration control stores for this method.
 */
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Plugins.Payment;
using Mediachase.Commerce.Security;

namespace EPiServer.Business.Commerce.Welvoria.CreditOnAccount
{
    public class CreditOnAccountPaymentGateway : AbstractPaymentGateway
    {
        /// <summary>
        /// Same text as the literal that ConfigurePayment reads and writes; both must change
        /// together.
        /// </summary>
        public const string IsCompanyPaymentMethodParameter = "CreditOnAccountIsCompanyPaymentMethod";

        /// <summary>
        /// Processes the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="message">The message.</param>
        public override bool ProcessPayment(Payment payment, ref string message)
        {
            // Validate input parameters
            if (payment == null)
            {
                message = LocalizationService.GetString("/Welvoria/Checkout/PaymentStep/CreditOnAccount/Errors/PaymentInformationNotFound");
                return false;
            }

            // With no transaction type set, the payment is recorded as a sale.
            if (string.IsNullOrEmpty(payment.TransactionType))
            {
                payment.TransactionType = TransactionType.Sale.ToString();
            }

            // Direct cast, so a payment of any other type throws InvalidCastException instead of
            // returning false.
            var otherPayment = (OtherPayment)payment;
            var currentUser = SecurityContext.Current.CurrentUser;
            if (currentUser == null)
            {
                message = LocalizationService.GetString("/Welvoria/Checkout/PaymentStep/CreditOnAccount/Errors/CurrentUserNotLoggedIn");
                return false;
            }

            var customerContact = CustomerContext.Current.CurrentContact;
            if (customerContact == null)
            {
                message = LocalizationService.GetString("/Welvoria/Checkout/PaymentStep/CreditOnAccount/Errors/CustomerContactInformationNotFound");
                return false;
            }

            var organization = customerContact.ContactOrganization;
            if (organization == null)
            {
                message = LocalizationService.GetString("/Welvoria/Checkout/PaymentStep/CreditOnAccount/Errors/ContactOrganizationNotFound");
                return false;
            }

            // Amount is the organization's balance, with null read as zero. Example: Amount 100
            // and payment 250 give balance -150.
            decimal balance = (decimal)(organization.Properties["Amount"].Value ?? 0m) - otherPayment.Amount;
            // LimitDebtAmount is the allowed debt added back to the balance. Example: limit 100
            // and balance -150 sum to -50, so the payment is refused; with limit 200 it passes. A
            // null limit sets no ceiling.
            if (organization.Properties["LimitDebtAmount"].Value != null &&
                (decimal)organization.Properties["LimitDebtAmount"].Value + balance < 0)
            {
                message = LocalizationService.GetString("/Welvoria/Checkout/PaymentStep/CreditOnAccount/Errors/OverLimitationOfDebtAmount");
                return false;
            }

            // Reached only when the limit check passed; the organization is saved here, within
            // ProcessPayment.
            organization.Properties["Amount"].Value = balance;
            organization.SaveChanges();
            return true;
        }

        /// <summary>
        /// Gets the LocalizationService instance.
        /// </summary>
        /// <value>The LocalizationService instance.</value>
        private static LocalizationService LocalizationService
        {
            get
            {
                return ServiceLocator.Current.GetInstance<LocalizationService>();
            }
        }
    }
}
