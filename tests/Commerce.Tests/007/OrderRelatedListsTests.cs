using System;
using System.Text.RegularExpressions;
using EPiServer.Commerce.Order;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The related lists of the order views (Modules/RelatedEntityView) opened in xsp4: a purchase order's, a payment
    /// plan's and a cart's line items, payments (quantities and amounts with two places), addresses and notes (and the plan's purchase orders), a list's page size kept in the user's profile, and
    /// the order's notes read again after a command.
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderRelatedListsTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=";

        [Fact]
        public void TheOrderViewsListTheirLineItemsPaymentsAddressesAndNotesAndAListKeepsItsPageSize()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId);
                string noteText = "Note " + Guid.NewGuid().ToString("N").Substring(0, 8);
                for (int i = 0; i < 11; i++)
                {
                    var note = order.CreateOrderNote();
                    (note.Type, note.Title, note.Detail, note.Created) = ("Custom", "Call", noteText, DateTime.UtcNow);
                    order.Notes.Add(note);
                }
                repository.Save(order);
                int planId = repository.SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId;
                var planOrder = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(repository.Load<IPaymentPlan>(planId)).OrderGroupId);
                var cart = Cart(host, Guid.NewGuid());
                var cartNote = cart.CreateOrderNote();
                (cartNote.Type, cartNote.Title, cartNote.Detail, cartNote.Created) = ("Custom", "Cart", noteText, DateTime.UtcNow);
                cart.Notes.Add(cartNote);
                repository.Save(cart);

                string view = Shell + "PurchaseOrder-ObjectView&id=" + order.OrderLink.OrderGroupId;
                site.LogInAsAdministrator(view);
                foreach (string url in new[] { view, Shell + "PaymentPlan-ObjectView&id=" + planId, Shell + "ShoppingCart-ObjectView&id=" + cart.OrderLink.OrderGroupId })
                {
                    string html = Get(site, url);
                    Assert.Contains(">shirt</td>", html);
                    Assert.Contains(">cap</td>", html);
                    // Quantities and amounts with two places, as the extended price (not the stored nine).
                    Assert.Matches("(?s)>shirt</td>.*?>2\\.00</td>.*?>0\\.00</td><td[^>]*>0\\.00</td><td[^>]*>20\\.00</td>", html);
                    if (url.Contains("PaymentPlan"))
                        Assert.Contains(">" + planOrder.OrderNumber + "</td>", html);
                    else
                        Assert.Contains(">" + noteText + "</td>", html);
                    if (!url.Contains("ShoppingCart"))
                    {
                        Assert.Contains(">Cash</td><td class=\"serverGridInner\" style=\"width:100px;\">40.00</td>", html);
                        Assert.Contains(">Oslo</td>", html);
                    }
                }

                // The order's eleven notes are listed ten a page, in columns of the widths their list gives; the pager counts
                // them and its next page lists the eleventh. The page size chosen in the notes' pager is kept in the
                // user's profile, so the next request lists all of them on one page (which shows no pager).
                string html2 = Get(site, view);
                Assert.Equal(10, Regex.Matches(html2, ">" + noteText + "</td>").Count);
                string pager = Regex.Match(html2, "name=\"([^\"]*Notes\\$MyListView\\$MainGrid\\$[^\"]*ddPaging)\"").Groups[1].Value;
                Assert.Matches("<select name=\"" + Regex.Escape(pager) + "\"[^>]*>\\s*<option selected=\"selected\" value=\"10\">", html2);
                Assert.Contains(">11 items<", html2);
                Assert.DoesNotContain("width:0px", html2);
                var next = site.PostBackForm(view, pager.Replace("ddPaging", "ImageButtonNext.x"), "1", pager.Replace("ddPaging", "ImageButtonNext.y"), "1");
                Assert.Equal(1, Regex.Matches(next.Content.ReadAsStringAsync().Result, ">" + noteText + "</td>").Count);
                var posted = site.PostBackForm(view, "__EVENTTARGET", pager, pager, "20");
                Assert.True(posted.IsSuccessStatusCode, posted.Content.ReadAsStringAsync().Result);
                html2 = Get(site, view);
                Assert.Equal(11, Regex.Matches(html2, ">" + noteText + "</td>").Count);

                // A command of the view's toolbar changes the order: the page it answers lists the order as the command left it.
                Assert.Contains(">Change order status: OnHold</td>", site.RunToolbarCommand(view, html2, "HoldOrder"));
            }
        }
    }
}
