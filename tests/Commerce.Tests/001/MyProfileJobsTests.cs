using System;
using System.Linq;
using System.Security.Principal;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyOrders;
using EPiServer.Commerce.Order;
using EPiServer.Security;
using Mediachase.Commerce;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part001
{
    // The jobs behind the My-profile and company pages, on the database stand-in: the address book of the signed-in
    // customer, the orders of the customer's company, and a member's orders listed and one put in his basket again.
    [Collection("ServiceLocator")]
    public class MyProfileJobsTests : IDisposable
    {
        private readonly CommerceDatabaseHost _host;
        private readonly IPrincipal _previous = PrincipalInfo.CurrentPrincipal;

        public MyProfileJobsTests()
        {
            try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
            Part012.WebsiteTests.SetApplicationPaths();
            _host = new CommerceDatabaseHost("ReadWrite");
        }

        public void Dispose()
        {
            PrincipalInfo.CurrentPrincipal = _previous;
            _host.Dispose();
        }

        private static CustomerContact SignIn()
        {
            PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("shopper" + Guid.NewGuid().ToString("N")), new string[0]);
            return CustomerContext.Current.CurrentContact;
        }

        private int PlaceOrder(Guid customerId, string code, decimal quantity)
        {
            var repository = _host.Get<IOrderRepository>();
            var factory = _host.Get<IOrderGroupFactory>();
            var cart = repository.Create<ICart>(customerId, "Order" + Guid.NewGuid().ToString("N"));
            var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
            if (!cart.Forms.Contains(form))
                cart.Forms.Add(form);
            var shipment = factory.CreateShipment(cart);
            cart.AddShipment(form, shipment);
            var item = factory.CreateLineItem(code, cart);
            item.Quantity = quantity;
            item.PlacedPrice = 10m;
            cart.AddLineItem(shipment, item);
            ((Cart)cart).BillingCurrency = "USD";
            repository.Save(cart);
            return repository.SaveAsPurchaseOrder(cart).OrderGroupId;
        }

        [Fact]
        public void TheAddressBookAddsEditsAndReadsTheCustomersAddresses()
        {
            var contact = SignIn();
            var controller = new AddressController();

            var added = controller.AddAddress(new Address { Title = "Home", FirstName = "Anna", LastName = "Berg", Line1 = "Storgata 1", Town = "Oslo", CountryCode = "NOR", CountryName = "Norway" }, true, false);
            Assert.Equal("Oslo", added.Town);
            var read = AddressController.GetMemberAccountAddress(CustomerContext.Current.GetContactById((Guid)contact.PrimaryKeyId.Value), added.AddressId);
            Assert.Equal("Storgata 1", read.Line1);
            Assert.True(read.IsDefaultBillingAddress);
            Assert.False(read.IsDefaultShippingAddress);

            // Editing moves the default from billing to shipping; an id that is none of the customer's changes nothing.
            read.Town = "Bergen";
            new AddressController().EditAddress(read, false, true);
            new AddressController().EditAddress(new Address { AddressId = Guid.NewGuid(), Town = "Nowhere" }, true, true);
            var edited = new AddressController().GetAddress(added.AddressId);
            Assert.Equal("Bergen", edited.Town);
            Assert.False(edited.IsDefaultBillingAddress);
            Assert.True(edited.IsDefaultShippingAddress);

            PrincipalInfo.CurrentPrincipal = null;
            Assert.Null(new AddressController().AddAddress(new Address { Town = "Oslo" }, false, false));
        }

        [Fact]
        public void TheCompanyOrdersAreThoseOfTheContactsOfTheCustomersOrganization()
        {
            var organization = Organization.CreateInstance();
            organization.Name = "Vineyard";
            organization = organization.SaveChanges();
            var colleague = CustomerContact.CreateInstance();
            colleague.FirstName = "Colleague";
            colleague.OwnerId = organization.PrimaryKeyId;
            colleague = colleague.SaveChanges();
            var contact = SignIn();
            contact.OwnerId = organization.PrimaryKeyId;
            contact.SaveChanges();

            int mine = PlaceOrder((Guid)contact.PrimaryKeyId.Value, "red", 1);
            int theirs = PlaceOrder((Guid)colleague.PrimaryKeyId.Value, "white", 2);
            PlaceOrder(Guid.NewGuid(), "rose", 3);

            // Through the company order service, as the company page's order list asks for a page (its parameter names).
            var result = new CompanyOrderService().GetCompanyOrders(startingRecord: 0, recordsToRetrieve: 10);
            Assert.True(result.IsSuccess);
            Assert.Equal(2, result.TotalCount);
            Assert.Equal(new[] { theirs, mine }, result.Items.Select(i => i.OrderGroupId).ToArray());
            var page = new CompanyOrderService().GetCompanyOrders(1, 1);
            Assert.Equal(mine, page.Items.Single().OrderGroupId);
            Assert.Throws<ArgumentOutOfRangeException>(() => new CompanyOrderService().GetCompanyOrders(0, 0));

            // A customer without a company has none.
            SignIn();
            var alone = new CompanyOrderService().GetCompanyOrders(0, 10);
            Assert.False(alone.IsSuccess);
            Assert.Null(alone.Items);
        }

        /// <summary>The My orders unit on the request's response, with its list's placeholder and the basket page's link.</summary>
        private sealed class MyOrders : OrdersHistory
        {
            public MyOrders()
            {
                Page = Part007.CatalogJobTests.Page();
                OrderListView = new ListView { LayoutTemplate = new CompiledTemplateBuilder(c => c.Controls.Add(new PlaceHolder { ID = "itemPlaceholder" })), ItemTemplate = new CompiledTemplateBuilder(c => { }) };
            }

            public int[] Listed()
            {
                Page_Load(this, EventArgs.Empty);
                return ((PurchaseOrder[])OrderListView.DataSource).Select(o => o.OrderGroupId).ToArray();
            }

            public void Reorder(int orderGroupId) => ReoderLink_Command(this, new CommandEventArgs("Reorder", orderGroupId.ToString()));

            protected override string GetPageLinkValueFromStartPage(string propertyName) => "/basket/";
        }

        [Fact]
        public void MyOrdersListsTheMembersOrdersNewestFirstAndReorderAddsOnesLinesToTheSameShippedLinesOfHisBasket()
        {
            using (new StorefrontVisitor(_host, "shopper" + Guid.NewGuid().ToString("N")))
            {
                Assert.Empty(new MyOrders().Listed());
                Guid contactId = CustomerContext.Current.CurrentContactId;
                int older = PlaceOrder(contactId, "red", 2);
                int newer = PlaceOrder(contactId, "white", 1);
                int others = PlaceOrder(Guid.NewGuid(), "rose", 3);
                Assert.Equal(new[] { newer, older }, new MyOrders().Listed());

                for (int i = 0; i < 2; i++)
                {
                    new MyOrders().Reorder(older);
                }
                new MyOrders().Reorder(others);
                Assert.Equal("/basket/", System.Web.HttpContext.Current.Response.RedirectLocation);

                // The basket that the site's basket, mini-cart and checkout read for the member.
                var saved = OrderContext.Current.GetCart(Cart.DefaultName, contactId);
                var line = saved.OrderForms.Cast<OrderForm>().SelectMany(f => f.LineItems.Cast<LineItem>()).Single();
                Assert.Equal("red", line.Code);
                Assert.Equal(4m, line.Quantity);
                // Shipped in the form's first shipment, as a line added from a product page, so the checkout rates and prices it.
                Assert.Same(line, ((IShipment)saved.OrderForms[0].Shipments.Cast<Shipment>().Single()).LineItems.Single());
                Assert.Equal("USD", saved.BillingCurrency);
                Assert.Empty(saved.OrderAddresses.Cast<OrderAddress>());
            }
        }

        [Fact]
        public void TheAddressServiceSavesAValidAddressBehindTheSessionsTokenAndRefusesAnIncompleteOne()
        {
            SignIn();
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.HttpRequest("", "http://localhost/", ""), new System.Web.HttpResponse(new System.IO.StringWriter()));
            System.Web.SessionState.SessionStateUtility.AddHttpSessionStateToContext(System.Web.HttpContext.Current, new System.Web.SessionState.HttpSessionStateContainer("book",
                new System.Web.SessionState.SessionStateItemCollection(), new System.Web.HttpStaticObjectsCollection(), 20, true, System.Web.HttpCookieMode.UseCookies,
                System.Web.SessionState.SessionStateMode.InProc, false));
            try
            {
                var service = new AddressService();
                Func<string, Address> home = town => new Address { Title = town, FirstName = "Anna", LastName = "Berg", Email = "anna@example.com", PhoneNumber = "123",
                    Line1 = "Storgatan 1", PostalCode = "11122", Town = town, CountryCode = "SWE", CountryName = "Sweden" };
                System.Web.HttpContext.Current.Request.Cookies.Add(new System.Web.HttpCookie("AntiForgery", AntiForgeryHelper.Instance.GenerateTokenKey()));

                var first = service.AddAddress(home("Stockholm"), true, false);
                Assert.True(first.IsSuccess);
                System.Web.HttpContext.Current.Request.Cookies.Set(new System.Web.HttpCookie("AntiForgery", first.TokenKey));
                var second = service.AddAddress(home("Uppsala"), false, true);
                Assert.True(second.IsSuccess);
                System.Web.HttpContext.Current.Request.Cookies.Set(new System.Web.HttpCookie("AntiForgery", second.TokenKey));
                var moved = home("Lund");
                moved.AddressId = first.Address.AddressId;
                var edited = service.EditAddress(moved, true, true);
                Assert.Equal("Lund", edited.Address.Town);
                Assert.Equal("Uppsala", service.GetAddress(second.Address.AddressId).Address.Town);

                // Fields left out and a country the store does not know are named, and nothing is saved.
                var incomplete = home("Malmo");
                incomplete.Email = " ";
                incomplete.CountryCode = "XXX";
                var refused = service.AddAddress(incomplete, false, false);
                Assert.False(refused.IsSuccess);
                Assert.Equal(new[] { "CountryCode", "Email" }, refused.ValidateAddressResults.Where(r => !r.IsValid).Select(r => r.FieldName).OrderBy(n => n));
                Assert.Null(refused.TokenKey);
            }
            finally
            {
                System.Web.HttpContext.Current = null;
            }
        }
    }
}
