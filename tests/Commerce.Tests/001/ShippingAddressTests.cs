using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail;
using Mediachase.Commerce;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Website;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The checkout's address units for a signed-in member with an address book: the preferred address shown for
    /// shipping or billing, the other addresses listed below it, and the split delivery's line per basket item; and the
    /// order detail's cost of a shipment.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ShippingAddressTests
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N").Substring(0, 6);

        private sealed class Primary : PrimaryAddress
        {
            public Primary(bool shipping)
            {
                Page = new Page();
                IsShippingAddress = shipping;
                Name = new Literal(); Company = new Literal(); Address1 = new Literal(); Zip = new Literal(); Country = new Literal();
            }

            public string Shown()
            {
                Page_Load(this, EventArgs.Empty);
                return Visible ? string.Join("|", Name.Text, Address1.Text, Zip.Text, Country.Text) : null;
            }
        }

        private sealed class Others : OtherAddresses
        {
            public Others(bool shipping)
            {
                Page = new Page();
                IsShippingAddress = shipping;
                AddressesContainer = new HtmlGenericControl("div");
                otherAddressTitle = new HtmlGenericControl("h3");
                AddressList = new Repeater();
            }

            public IEnumerable<string> Listed()
            {
                Page_Load(this, EventArgs.Empty);
                return AddressesContainer.Style["display"] == "none" ? null : ((IEnumerable<Address>)AddressList.DataSource).Select(a => a.Line1 + ", " + a.CountryName);
            }

            public string TitleDisplay => otherAddressTitle.Style["display"];
        }

        private sealed class Split : MultipleDeliveryOptions
        {
            public Split() { Page = new Page(); ShipmentList = new Repeater(); }

            public IEnumerable<string> Lines()
            {
                Page_Load(this, EventArgs.Empty);
                return ShipmentList.Items.Cast<RepeaterItem>().Select(i => DataBinder.Eval(i.DataItem, "ProductId") + ":" + DataBinder.Eval(i.DataItem, "Quantity"));
            }
        }

        private static Address At(string line)
        {
            return new Address { Title = line, FirstName = "Ann", LastName = "Lee", Company = "Vines", Line1 = line, PostalCode = "12345", Town = "Napa", CountryCode = "USA" };
        }

        [Fact]
        public void TheAddressUnitsShowThePreferredAddressAndListTheOthersAndTheSplitDeliveryHasALinePerBasketItem()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "ann" + _suffix))
            {
                // No address yet: both units show nothing.
                Assert.Null(new Primary(true).Shown());
                Assert.Null(new Others(true).Listed());

                var addresses = new AddressController();
                addresses.AddAddress(At("1 Vine Street"), false, true);
                addresses.AddAddress(At("2 Cork Road"), true, false);
                addresses.AddAddress(At("3 Barrel Lane"), false, false);

                Assert.Equal("Ann Lee|1 Vine Street|12345 Napa|United States", new Primary(true).Shown());
                Assert.Equal("Ann Lee|2 Cork Road|12345 Napa|United States", new Primary(false).Shown());
                var shipping = new Others(true);
                Assert.Equal(new[] { "2 Cork Road, United States", "3 Barrel Lane, United States" }, shipping.Listed().OrderBy(a => a));
                Assert.Equal("block", shipping.TitleDisplay);
                Assert.Equal(new[] { "1 Vine Street, United States", "3 Barrel Lane, United States" }, new Others(false).Listed().OrderBy(a => a));

                visitor.Basket(_suffix);
                Assert.Equal(new[] { "red" + _suffix + ":2", "white" + _suffix + ":1" }, new Split().Lines());
            }
        }

        private sealed class Shipments : ShipmentModule
        {
            public Shipments(string language) { Page = new EPiServer.PageBase { CurrentPage = new StandardPage { LanguageBranch = language } }; }
            public Money Cost(Shipment shipment) => CalculateShippingCost(shipment);
        }

        [Fact]
        public void AShipmentCostsItsMethodsRateInTheMarketLessItsShippingDiscount()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            using (var visitor = new StorefrontVisitor(host, "bo" + _suffix))
            {
                SiteContext.Current.Currency = new Currency("USD");
                Guid optionId = Guid.NewGuid(), methodId = Guid.NewGuid();
                var dto = new ShippingMethodDto();
                dto.ShippingOption.Rows.Add(optionId, "Generic", "Mediachase.Commerce.Plugins.Shipping.Generic.GenericGateway, Mediachase.Commerce.Plugins.Shipping");
                dto.ShippingMethod.Rows.Add(methodId, optionId, "en", "Ground" + _suffix, "Ground delivery", 12.5m, "USD", true, false, 0);
                dto.MarketShippingMethods.Rows.Add(visitor.Market.MarketId.Value, methodId);
                ShippingManager.SaveShipping(dto);

                var shipment = visitor.Basket(_suffix).OrderForm.Shipments[0];
                shipment.ShippingMethodId = methodId;
                Assert.Equal(new Money(12.5m, new Currency("USD")), new Shipments("en").Cost(shipment));
                shipment.ShippingDiscountAmount = 2.5m;
                Assert.Equal(new Money(10m, new Currency("USD")), new Shipments("en").Cost(shipment));
            }
        }
    }
}
