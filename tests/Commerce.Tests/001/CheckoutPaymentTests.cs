using System;
using System.Configuration;
using System.Linq;
using System.Net.Configuration;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The checkout's payment step and confirmation: the gift-card option's payment for the visitor's basket, and the
    /// order mail sent through the SMTP server that the mail settings name (a local one, netDumbster).
    /// </summary>
    [Collection("ServiceLocator")]
    public class CheckoutPaymentTests
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        /// <summary>The gift-card option's control with the card number and security code the shopper typed.</summary>
        private sealed class GiftCardOption : EPiServer.Business.Commerce.Welvoria.GiftCard.PaymentMethod
        {
            public GiftCardOption(string number, string code)
            {
                CardNumber = new TextBox { Text = number };
                CardCSC = new TextBox { Text = code };
            }
        }

        [Fact]
        public void TheGiftCardOptionPaysTheBasketTotalUpToTheBalanceOfTheCardWithThatSecurityCode()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "ann" + _suffix))
            {
                GiftCardPaymentAndCommonSettingsTests.InstallGiftCardClass();
                GiftCardPaymentAndCommonSettingsTests.AddCard("GA" + _suffix, "123", DateTime.Today.AddMonths(1), 30m);
                GiftCardPaymentAndCommonSettingsTests.AddCard("GB" + _suffix, "456", DateTime.Today.AddMonths(1), 60m);
                var basket = visitor.Basket(_suffix);
                basket.OrderForm.Total = 45m;
                basket.OrderForm.BillingAddressId = "Billing Address";
                basket.Cart.AcceptChanges();

                var partly = (GiftCardPayment)new GiftCardOption(" GA" + _suffix + " ", "123").PreProcess(basket.OrderForm);
                Assert.Equal(30m, partly.Amount);
                Assert.Equal("GA" + _suffix, partly.GiftCardNumber);
                Assert.Equal("Billing Address", partly.BillingAddressId);
                Assert.Equal(45m, new GiftCardOption("GB" + _suffix, "456").PreProcess(basket.OrderForm).Amount);
                Assert.Equal(0m, new GiftCardOption("GB" + _suffix, "123").PreProcess(basket.OrderForm).Amount);
                Assert.Throws<ArgumentNullException>(() => new GiftCardOption("GB" + _suffix, "456").PreProcess(null));
            }
        }

        [Fact]
        public void TheOrderMailIsSentAsHtmlThroughTheConfiguredSmtpServerAndABadAddressIsRefused()
        {
            int port = Part007.OrderCommandTests.WithApplicationConfiguration(() => ((SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp")).Network.Port);
            using (var server = netDumbster.smtp.SimpleSmtpServer.Start(port))
            {
                Part007.OrderCommandTests.WithApplicationConfiguration(() =>
                {
                    new MailController(false, true).SendMail("store@example.com", "ann@example.com", "Order confirmation", "<p>Thank you.</p>");
                    return 0;
                });
                var mail = server.ReceivedEmail.Single();
                Assert.Equal("ann@example.com", mail.ToAddresses.Single().Address);
                Assert.Equal("store@example.com", mail.FromAddress.Address);
                Assert.Equal("Order confirmation", mail.Headers["Subject"]);
                Assert.Contains("text/html", mail.Data);
                Assert.Contains("<p>Thank you.</p>", mail.MessageParts.Single().BodyData);
                Assert.Throws<FormatException>(() => new MailController().SendMail("store@example.com", "ann at example", "Order", "Thanks"));
            }
        }
    }
}
