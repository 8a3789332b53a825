using System;
using System.Threading.Tasks;
using EPiServer.Commerce.Bolt;
using EPiServer.Commerce.Bolt.Models;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Commerce.Tests.Part022
{
    /// <summary>
    /// Runs the wallet client as AddBolt registers it against the wallet stand-in (stubs/Bolt) on
    /// 127.0.0.1, port BOLT_PORT or 5080.
    /// </summary>
    public class ApiServiceTests
    {
        private static IApiService CreateService()
        {
            var services = new ServiceCollection();
            services.AddLogging();
            services.AddBolt();
            services.Configure<BoltOptions>(o =>
            {
                o.PublishableKey = "publishable-key";
                o.ApiKey = "api-key";
                o.BaseUrl = "http://127.0.0.1:" + (Environment.GetEnvironmentVariable("BOLT_PORT") ?? "5080") + "/";
            });
            return services.BuildServiceProvider().GetRequiredService<IApiService>();
        }

        private static async Task<string> CreateAccountAndToken(IApiService api, string email)
        {
            var account = await api.CreateAccountAsync(new CreateAccount
            {
                Profile = new CreateProfile { FirstName = "Ann", LastName = "Lee", Email = email },
                Addresses = { new CreateAddress { FirstName = "Ann", StreetAddress1 = "1 Main St", Locality = "Boston", CountryCode = "US" } }
            });
            Assert.Null(account.ErrorMessage);
            var token = await api.GetTokenAsync(email, "bolt.account.manage");
            Assert.Null(token.ErrorMessage);
            return token.AccessToken;
        }

        [Fact]
        public async Task AccountAddressesAndSavedCardsAreKeptForTheShopper()
        {
            var api = CreateService();
            var email = "ann+" + Guid.NewGuid().ToString("N") + "@example.com";
            Assert.False((await api.DetectAccountAsync(email)).HasBoltAccount);
            var token = await CreateAccountAndToken(api, email);
            Assert.True((await api.DetectAccountAsync(email)).HasBoltAccount);

            var added = await api.AddAddressAsync(new Address { FirstName = "Ann", StreetAddress1 = "2 Side St", Locality = "Salem", CountryCode = "US" }, token);
            Assert.NotNull(added.Id);
            added.Locality = "Lowell";
            Assert.Equal("Lowell", (await api.EditAddressAsync(added, token)).Locality);
            var card = await api.AddPaymentMethodAsync(new CreatePaymentMethod { Token = "card-token", LastFour = "1111", Network = "visa" }, token);
            Assert.Equal("1111", card.LastFour);

            var account = await api.GetAccountAsync(token);
            Assert.Equal(email, account.Profile.Email);
            Assert.Equal(new[] { "Boston", "Lowell" }, account.Addresses.ConvertAll(a => a.Locality));
            Assert.Equal(card.Id, Assert.Single(account.PaymentMethods).Id);

            Assert.Equal(string.Empty, await api.DeleteAddressAsync(added.Id, token));
            Assert.Equal(string.Empty, await api.DeletePaymentMethodAsync(card.Id, token));
            account = await api.GetAccountAsync(token);
            Assert.Single(account.Addresses);
            Assert.Empty(account.PaymentMethods);
        }

        [Fact]
        public async Task AuthorizedPaymentsAreCapturedRefundedOrVoided()
        {
            var api = CreateService();
            var token = await CreateAccountAndToken(api, "bob+" + Guid.NewGuid().ToString("N") + "@example.com");
            var card = await api.AddPaymentMethodAsync(new CreatePaymentMethod { Token = "card-token", LastFour = "4242", Network = "visa" }, token);

            var saved = await api.SavedCardAuthorizeAsync(new AuthorizeSavedCard { CreditCardId = card.Id, Cart = new Cart { OrderReference = "PO-1", TotalAmount = 2500, Currency = "USD" } }, token);
            Assert.Equal("PO-1", saved.OrderNumber);
            Assert.Equal("authorized", saved.Transaction.Status);
            Assert.Equal("4242", saved.Transaction.FromCreditCard.LastFour);

            var captured = await api.CaptureAsync(new Capture { TransactionReference = saved.Transaction.Reference, Amount = 2500, Currency = "USD" });
            Assert.Equal("completed", captured.Status);
            Assert.Equal(2500, Assert.Single(captured.Captures).Amount.Value);
            var refund = await api.RefundAsync(new Refund { TransactionReference = saved.Transaction.Reference, Amount = 1000, Currency = "USD" });
            Assert.Equal(1000, refund.Amount.Value);

            var guest = await api.AuthorizeAsync(new Authorize { CreditCard = new CreditCard { Token = "one-time", LastFour = "0005" }, Cart = new Cart { OrderReference = "PO-2", TotalAmount = 990, Currency = "USD" } }, null);
            var voided = await api.VoidAsync(new EPiServer.Commerce.Bolt.Models.Void { TransactionReference = guest.Transaction.Reference });
            Assert.Null(voided.ErrorMessage);
            Assert.Equal("cancelled", voided.Status);
        }

        [Fact]
        public async Task ErrorAnswersAreReadAsTheirMessages()
        {
            var api = CreateService();

            Assert.Equal("Invalid authorization code.", (await api.GetTokenAsync("nobody@example.com", null)).ErrorMessage);
            Assert.Equal("A valid bearer token is required.", (await api.GetAccountAsync("no-such-token")).ErrorMessage);
            Assert.Equal("No transaction with reference none.", (await api.CaptureAsync(new Capture { TransactionReference = "none", Amount = 1 })).ErrorMessage);
            Assert.Equal("Id is null", await api.DeleteAddressAsync("", "token"));
        }
    }
}
