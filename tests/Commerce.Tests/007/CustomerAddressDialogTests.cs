using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Xunit;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// A contact's addresses made and edited in the address dialog (view Address-Edit), opened from the addresses list of the
    /// contact's view in xsp4 as the list's new-address command and a row's edit command open it.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CustomerAddressDialogTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=";

        /// <summary>
        /// Two addresses saved in the dialog of the list's new-address command and one edited in its row's dialog; a save with
        /// an empty required field is refused. The dialog opens in the shell's frame popup, which its OK closes and whose view
        /// it refreshes; the view's client controls (the toolbars, the grid headers, the popup) have their scripts.
        /// </summary>
        [Fact]
        public void AContactsAddressesAreMadeAndEditedInTheAddressDialog()
        {
            using (var site = new BackOfficeSiteTests())
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                var contact = OrderCommandTests.Contact("addr" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com");
                string view = Shell + "Contact-Edit&ObjectId=" + contact.PrimaryKeyId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                string scripts = string.Concat(Regex.Matches(html, "<script[^>]*src=\"([^\"]*)\"").Cast<Match>()
                    .Select(m => Get(site, WebUtility.HtmlDecode(m.Groups[1].Value).TrimStart('/'))));
                foreach (string type in new[] { "Mediachase.JsToolbar", "Mediachase.GridViewHeaderBehavior", "AjaxControlToolkit.ModalPopupBehavior" })
                    Assert.Contains(".registerClass('" + type + "'", scripts);
                Assert.Contains("\\\"id\\\":\\\"NewAddress\\\"", html);
                string newAddress = Dialog(html, "cmdContactAddressNew");
                Assert.Contains("ContactId=" + contact.PrimaryKeyId, newAddress);

                string[] types = Regex.Matches(Get(site, newAddress), "name=\"(View\\$grdMain\\$ctl\\d+\\$TypeCheck)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
                Assert.Equal(3, types.Length);
                Func<string, string, string, string> save = (url, type, city) => site.PostBackForm(url, "__EVENTTARGET", "View$SaveButton", type, "on",
                    "View$NameText", city + " address", "View$FirstNameText", "Ann", "View$LastNameText", "Buyer", "View$Line1Text", "1 Main St",
                    "View$CityText", city, "View$CountryList", "USA", "View$PostalCodeText", "12345", "View$DayPhoneText", "555-0100",
                    "View$EmailText", "ann@example.com").Content.ReadAsStringAsync().Result;
                Assert.Contains("window.parent.McCommandHandlerRefreshWindow('');window.parent.McCommandHandler_ClosePopup();", save(newAddress, types[1], "Oslo"));
                save(newAddress, types[2], "Bergen");
                // An empty city is refused: the dialog stays open and nothing more is saved.
                string refused = save(newAddress, types[1], "");
                Assert.DoesNotContain("McCommandHandlerRefreshWindow(''", refused);
                Assert.Equal(new[] { "Bergen", "Oslo" }, Addresses(contact).Select(a => a.City).OrderBy(c => c));

                // The row of the Oslo address edits it in the same dialog.
                html = Get(site, view);
                var oslo = Addresses(contact).Single(a => a.City == "Oslo");
                var edit = Regex.Match(WebUtility.HtmlDecode(html), @"raiseScriptCommandHandler\('cmdContactAddressEdit', '(\{[^']*""PrimaryKeyId"":""" + oslo.PrimaryKeyId + @"""[^']*)'\)");
                Assert.True(edit.Success, html);
                string editAddress = Dialog(html, "cmdContactAddressEdit").Replace("[ClientParam:PrimaryKeyId]", oslo.PrimaryKeyId.ToString());
                Assert.Contains("value=\"Oslo\"", Get(site, editAddress));
                save(editAddress, types[1], "Drammen");
                Assert.Equal(new[] { "Bergen", "Drammen" }, Addresses(contact).Select(a => a.City).OrderBy(c => c));
                var edited = Addresses(contact).Single(a => a.City == "Drammen");
                Assert.Equal(oslo.PrimaryKeyId, edited.PrimaryKeyId);
                Assert.Single(edited.AddressType);
                Assert.Contains("Drammen", Get(site, view));
            }
        }

        /// <summary>The URL of the frame popup that the command opens (its close function named), as the view's script gives it.</summary>
        private static string Dialog(string html, string command)
        {
            var open = Regex.Match(html, "\"" + command + "\":\\{\"Type\":\"iFramePopupMcHandler\"[^}]*\"url\":\"([^\"]*)\"");
            Assert.True(open.Success, html);
            Assert.Contains("closeFramePopup=McCommandHandler_ClosePopup", open.Groups[1].Value);
            return "Apps/Shell/Pages/" + open.Groups[1].Value;
        }

        private static AddressEntity[] Addresses(CustomerContact contact)
        {
            return BusinessManager.List("Address", new[] { FilterElement.EqualElement("ContactId", contact.PrimaryKeyId.ToString()) }).Cast<AddressEntity>().ToArray();
        }
    }
}
