/*
 * Redeems a gift card against a payment. ProcessPayment needs an HTTP context and a
 * GiftCardPayment. It lists every GiftCard business entity and picks the one whose number and
 * security code match. It then rejects an expired card, converts the payment into the default
 * currency, and subtracts it from the card's stored Amount, saving with BusinessManager.Update.
 * Failures return false, with localized messages for unknown or expired cards; a payment of the
 * wrong type throws PaymentException.
 */
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;
using log4net;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Exceptions;
using Mediachase.Commerce.Plugins.Payment;
using Mediachase.Commerce.Shared;
using Mediachase.Commerce.Website;
using System;
using System.Globalization;
using System.Linq;
using LogManager = log4net.LogManager;

namespace EPiServer.Business.Commerce.Welvoria.GiftCard
{
    public class GiftCardPaymentGateway : AbstractPaymentGateway
    {
        /// <summary>
        /// Receives debug messages for a wrong payment type and an amount above the balance.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(GiftCardPaymentGateway));

        /// <summary>
        /// Same text as the literal used by the gift card ConfigurePayment control.
        /// </summary>
        public const string IsOptionalParameter = "GiftCardIsOptional";

        /// <summary>
        /// Processes the payment.
        /// </summary>
        /// <param name="payment">The payment.</param>
        /// <param name="message">The message.</param>
        public override bool ProcessPayment(Payment payment, ref string message)
        {

            // Without an HTTP context the method returns false at once and leaves message
            // untouched.
            if (System.Web.HttpContext.Current == null)
                return false;

            // Validate input parameters
            if (payment == null)
            {
                // A null payment also returns false with no message.
                return false;
            }

            GiftCardPayment giftCardPayment = payment as GiftCardPayment;
            if (giftCardPayment == null)
            {
                message = String.Format("Payment information is not specified");
                _log.Debug(message);
                // Unlike the other failures, this logs and throws instead of returning false.
                throw new PaymentException(PaymentException.ErrorType.ConfigurationError, String.Empty, message);
            }


            if (string.IsNullOrEmpty(payment.TransactionType))
            {
                payment.TransactionType = TransactionType.Sale.ToString();
            }

            var gcType = "GiftCard";
            // Single empty filter and sorting elements make the list call return all GiftCard
            // entities; matching happens in memory below.
            FilterElement[] fCol = new FilterElement[] { FilterElement.Empty };
            SortingElement[] srt = new SortingElement[] { SortingElement.Empty };
            EntityObject[] arrResult = BusinessManager.List(gcType, fCol, srt);

            // Number and security code must both match exactly as strings; FirstOrDefault takes
            // the first card when several match.
            var cardQuery = from e in arrResult
                            where e.Properties["GiftCardNumber"].Value.ToString() == giftCardPayment.GiftCardNumber
                            && e.Properties["GiftCardSecurityCode"].Value.ToString() == giftCardPayment.GiftCardSecurityCode
                            select e;

            var card = cardQuery.FirstOrDefault();
            if (card == null)
            {
                message = LocalizationService.GetString("/Welvoria/CheckOut/PaymentStep/GiftCard/Errors/AuthenticationFail");
                return false;
            }

            //Check if card is expired       
            if (DateTime.Compare(((DateTime)card.Properties["ExpirationDate"].Value).AddDays(1).Date, DateTime.Now.Date) < 0)
            {
                // A card counts as expired once the day after ExpirationDate is before today.
                // Example: with ExpirationDate on the 10th, payments on the 10th and 11th pass,
                // and from the 12th they fail.
                message = LocalizationService.GetString("/Welvoria/CheckOut/PaymentStep/GiftCard/Errors/CardExpired");
                return false;
            }

            // The card balance is kept in the default currency; the payment, made in the site's
            // currency, is converted to it before it is taken off the balance.
            Currency currentCurrency = GetDefaultCurrency() ?? SiteContext.Current.Currency;
            // The stored Amount is read as a decimal in the currency chosen above.
            Money cardAmount = new Money((decimal)card.Properties["Amount"].Value, currentCurrency);
            // The payment amount is taken as being in the site currency and converted, so both
            // sides of the subtraction share one currency.
            Money amount = CurrencyFormatter.ConvertCurrency(new Money(giftCardPayment.Amount, SiteContext.Current.Currency), currentCurrency);

            Money balance = cardAmount - amount;
            // A payment equal to the balance leaves 0 and passes; a larger one is refused with
            // message unchanged.
            if (balance.Amount < 0)
            {
                _log.Debug(String.Format("Payment amount exceeds the gift card balance"));
                return false;
            }

            // Only Amount changes; a card at zero balance stays in place.
            card.Properties["Amount"].Value = balance.Amount;
            BusinessManager.Update(card);

            return true;
        }

        /// <summary>
        /// Nullable so the caller can fall back to the site currency when the settings hold no
        /// default currency code.
        /// </summary>
        private static Currency? GetDefaultCurrency()
        {
            var dto = CommonSettingsManager.GetSettingsDto();
            SettingsDto.CommonSettingsRow[] rows = (SettingsDto.CommonSettingsRow[])dto.CommonSettings.Select(string.Format(CultureInfo.InvariantCulture, "Name='{0}'", CommonSettingsManager.SettingsNames.DefaultCurrencyCode));
            if (rows.Length > 0)
            {
                return new Currency(rows.FirstOrDefault().Value);
            }
            return null;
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
