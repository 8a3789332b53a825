using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// A contact's and an organization's related lists (EntityView.Contact, EntityView.Organization), opened in their edit
    /// views in xsp4.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CustomerRelatedListsTests
    {
        /// <summary>
        /// A contact of an organization saved in its edit view, with a credit card, a note and an order with a note and a
        /// cart, is listed with them in its edit view (its carts under the shopping carts tab), and the organization with the
        /// contact in its own; the card and the note are deleted from their lists' toolbars, the new order button opens the
        /// order create view; the organization list deletes the organization, the contact's view the contact.
        /// </summary>
        [Fact]
        public void AContactAndAnOrganizationOpenWithTheirRelatedLists()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                string name = "Rel" + Guid.NewGuid().ToString("N").Substring(0, 8);
                // The organization saved through its edit view.
                string view = "Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=";
                site.LogInAsAdministrator(view + "Organization-List");
                var saved = site.PostBackForm(view + "Organization-Edit", "View$OrganizationName", name + " Ltd",
                    "View$Description", "Wholesale", "View$EditSaveControl$SaveButton", "OK");
                Assert.True(saved.StatusCode == HttpStatusCode.Found, saved.Content.ReadAsStringAsync().Result);
                var organization = CustomerContext.Current.GetOrganizations().Single(o => o.Name == name + " Ltd");
                var contact = CustomerContact.CreateInstance();
                contact.LastName = name;
                contact.FullName = "Ann " + name;
                contact.OwnerId = organization.PrimaryKeyId;
                contact = contact.SaveChanges();

                var card = BusinessManager.InitializeEntity(CreditCard.ClassName);
                card["ContactId"] = contact.PrimaryKeyId;
                card["CardType"] = (int)CreditCard.eCreditCardType.Visa;
                card["LastFourDigits"] = "4242";
                card["ExpirationYear"] = DateTime.Now.Year + 1;
                card["ExpirationMonth"] = 5;
                BusinessManager.Create(card);
                var note = BusinessManager.InitializeEntity("ContactNote");
                note["NoteTitle"] = "Called " + name;
                note["NoteContent"] = "Wants the catalogue";
                note["ContactId"] = contact.PrimaryKeyId;
                // Written by the contact itself, as the signed-in user's contact writes it (the change tracking's creator).
                Mediachase.BusinessFoundation.Data.DataContext.Current.CurrentUserId = contact.PrimaryKeyId;
                BusinessManager.Create(note);

                var repository = host.Get<IOrderRepository>();
                var cart = Cart(host, (Guid)contact.PrimaryKeyId.Value);
                cart.Name = "Cart " + name;
                repository.Save(cart);
                var order = repository.Load<IPurchaseOrder>(repository.SaveAsPurchaseOrder(cart).OrderGroupId);
                var orderNote = host.Get<IOrderGroupFactory>().CreateOrderNote(order);
                orderNote.Title = "Shipped " + name;
                orderNote.Detail = "By train";
                orderNote.Type = "Custom";
                orderNote.CustomerId = (Guid)contact.PrimaryKeyId.Value;
                order.Notes.Add(orderNote);
                repository.Save(order);

                string html = Get(site, view + "Contact-Edit&ObjectId=" + contact.PrimaryKeyId + "&Tab=ShoppingCarts");
                Assert.Contains("<td>4242</td>", html);
                Assert.Contains("Called " + name, html);
                Assert.Contains("Shipped " + name, html);
                Assert.Contains("_v=PurchaseOrder-ObjectView&amp;id=" + order.OrderLink.OrderGroupId + "\"", html);
                Assert.Contains("Cart " + name, html);
                // The membership account list's toolbar, whose unlock command runs UnlockUserHandler.
                Assert.Contains("cmdUnlockUser", html);
                // The order view's customer button opens the contact's view (Contact-View).
                Assert.Contains("<td>4242</td>", Get(site, view + "Contact-View&ObjectId=" + contact.PrimaryKeyId));

                // The credit card and the note deleted by their lists' toolbars; the new order button above the orders list
                // opens the order create view for the contact.
                string edit = view + "Contact-Edit&ObjectId=" + contact.PrimaryKeyId;
                RunListCommand(site, edit, "DeleteCreditCard", "CreditCardList");
                RunListCommand(site, edit, "DeleteNote", "ContactNoteList");
                html = Get(site, edit);
                Assert.DoesNotContain("<td>4242</td>", html);
                Assert.DoesNotContain("Called " + name, html);
                Assert.Contains("CSOrderClient.NewPurchaseOrder('" + contact.PrimaryKeyId + "')", RunListCommand(site, edit, "NewOrder", null));
                Assert.Contains("New order", Get(site, "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=OrderCreate&CustomerId=" + contact.PrimaryKeyId));

                html = Get(site, view + "Organization-Edit&ObjectId=" + organization.PrimaryKeyId);
                Assert.Contains("_v=Contact-Edit&amp;ObjectId=" + contact.PrimaryKeyId + "\">" + contact.FullName + "</a>", html);

                // The organization list's delete command deletes the checked organization (its contact stays).
                string list = view + "Organization-List";
                html = Get(site, list);
                string tag = Regex.Match(html, "<[^>]*\\bid=\"(?:[^\"]*_)?DeleteOrganization\"[^>]*>").Value;
                var call = Regex.Match(WebUtility.HtmlDecode(tag), @"raiseScriptCommandHandler\('[^']*', '(.*)'\)");
                Assert.True(call.Success, tag);
                Assert.True(site.PostBackForm(list, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value,
                    "View_MyListView_MainListView_checkedItems", organization.PrimaryKeyId + "::Organization;").IsSuccessStatusCode);
                Assert.DoesNotContain(name + " Ltd", Get(site, list));
                Assert.Null(CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.Value));

                // The contact's own view deletes it and goes back to the contact list.
                RunListCommand(site, view + "Contact-Edit&ObjectId=" + contact.PrimaryKeyId, "DeleteContact", null);
                Assert.Null(CustomerContext.Current.GetContactById((Guid)contact.PrimaryKeyId.Value));
            }
        }

        /// <summary>
        /// Two new contacts are put in an organization in the contact's edit view, one of them made its primary contact
        /// among its contacts in the organization's, and the other taken out again (no organization); the related lists'
        /// add-items link, the postback target of their selection script, is hidden.
        /// </summary>
        [Fact]
        public void ContactsArePutInAnOrganizationAndOneIsMadeItsPrimaryContact()
        {
            using (var site = new BackOfficeSiteTests())
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                string name = "Own" + Guid.NewGuid().ToString("N").Substring(0, 8);
                string view = "Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=";
                site.LogInAsAdministrator(view + "Contact-List");
                var organization = Organization.CreateInstance();
                organization.Name = name;
                organization = organization.SaveChanges();
                Func<string, string, string, EntityObject> save = (url, last, owner) =>
                {
                    var saved = site.PostBackForm(url, "View$LastName", last, "View$Email", last + "@example.com",
                        "View$Owner$ddEntities", owner, "View$EditSaveControl$SaveButton", "OK");
                    Assert.True(saved.StatusCode == HttpStatusCode.Found, saved.Content.ReadAsStringAsync().Result);
                    return BusinessManager.List("Contact", new[] { FilterElement.EqualElement("LastName", last) }).Single();
                };
                var ann = save(view + "Contact-Edit", "Ann" + name, organization.PrimaryKeyId + "::Organization");
                var bob = save(view + "Contact-Edit", "Bob" + name, organization.PrimaryKeyId + "::Organization");
                Assert.Equal(organization.PrimaryKeyId, ann["OwnerId"]);
                Assert.Equal(organization.PrimaryKeyId, bob["OwnerId"]);

                string edit = view + "Organization-Edit&ObjectId=" + organization.PrimaryKeyId;
                string html = Get(site, edit);
                Assert.Contains("<option value=\"" + bob.PrimaryKeyId + "\">Bob" + name + "</option>", html);
                Assert.Matches("<a id=\"View_ContactList_AddItemsLink\"[^>]*display:none", html);
                Assert.Equal(HttpStatusCode.Found, site.PostPage(edit, html, "View$OrganizationName", name, "View$PrimaryContact", ann.PrimaryKeyId.ToString(),
                    "View$EditSaveControl$SaveButton", "OK").StatusCode);
                Assert.Equal(ann.PrimaryKeyId, BusinessManager.Load("Organization", organization.PrimaryKeyId.Value)["PrimaryContactId"]);

                Assert.Null(save(view + "Contact-Edit&ObjectId=" + bob.PrimaryKeyId, "Bob" + name, "")["OwnerId"]);
            }
        }

        /// <summary>Runs the command of the button (a list's toolbar button), with the list's first row checked; returns the
        /// page or the redirect.</summary>
        private static string RunListCommand(BackOfficeSiteTests site, string url, string button, string list)
        {
            string html = Get(site, url);
            string tag = Regex.Match(html, "<[^>]*\\bid=\"(?:[^\"]*_)?" + button + "\"[^>]*>").Value;
            var call = Regex.Match(WebUtility.HtmlDecode(tag), @"raiseScriptCommandHandler\('[^']*', '(.*)'\)");
            // A list's own toolbar (JsToolbar) gives its buttons' handlers in its script.
            if (!call.Success)
                call = Regex.Match(html, @"\\""id\\"":\\""" + button + @"\\"".*?raiseScriptCommandHandler\(\\\\u0027[^\\]*\\\\u0027, \\\\u0027(.*?)\\\\u0027\)");
            Assert.True(call.Success, tag);
            string field = "View_" + list + "_MyListView_MainListView_checkedItems";
            string row = list == null ? "" : Regex.Match(html, "type=\"checkbox\" value=\"([^\"]*)\" onclick=\"var f=document.getElementById\\('" + field).Groups[1].Value;
            var response = site.PostBackForm(url, "__EVENTTARGET", "CM", "__EVENTARGUMENT", call.Groups[1].Value.Replace("\\\\\\\"", "\""), field, WebUtility.HtmlDecode(row) + ";");
            string result = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.Found, result);
            return result;
        }
    }
}
