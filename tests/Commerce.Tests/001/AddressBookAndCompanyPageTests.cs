using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Commerce.Tests.Part007;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The member's address book in the site that the fixture starts: defaults deleted with their addresses.
    /// </summary>
    public partial class SiteTests
    {
        [Fact]
        public void AMemberDeletesTheDefaultBillingAndShippingAddressesAndAnotherOne()
        {
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            LogIn("my-page/address-book/");
            // Three addresses through the address service, as the book's form saves them (the page reloads after each,
            // which gives the session its next anti-forgery token): one the default billing, one the default shipping.
            foreach (var address in new[] { new { Line = "1 Billing St", Billing = true, Shipping = false },
                                             new { Line = "2 Shipping St", Billing = false, Shipping = true },
                                             new { Line = "3 Plain St", Billing = false, Shipping = false } })
            {
                _client.GetStringAsync("my-page/address-book/").Wait();
                Assert.Contains("\"IsSuccess\":true", Post("AddressService.svc/AddAddress", "{\"address\":{\"Title\":\"" + tag + "\",\"FirstName\":\"Ann\","
                    + "\"LastName\":\"Lee\",\"Email\":\"ann@example.com\",\"PhoneNumber\":\"555\",\"CountryCode\":\"SWE\",\"PostalCode\":\"11122\","
                    + "\"Line1\":\"" + address.Line + " " + tag + "\",\"Town\":\"Stockholm\"},\"isDefaultBillingAddress\":" + address.Billing.ToString().ToLower()
                    + ",\"isDefaultShippingAddress\":" + address.Shipping.ToString().ToLower() + "}"));
            }
            Func<string, string, string> block = (page, css) => Regex.Match(page, "class=\"" + css + "\">[\\s\\S]*?</div>").Value;
            string book = _client.GetStringAsync("my-page/address-book/").Result;
            Assert.Contains("1 Billing St " + tag, block(book, "enoEditInfoDefaultBilling"));
            Assert.Contains("2 Shipping St " + tag, block(book, "enoEditInfoBilling"));

            // Each row's Delete posts the page back; the list and the default blocks are read again.
            Func<string, string, string> delete = (page, line) =>
            {
                string row = Regex.Match(page, "<tr[^>]*>(?:(?!</tr>)[\\s\\S])*" + line + " " + tag + "(?:(?!</tr>)[\\s\\S])*</tr>").Value;
                var fields = BackOfficeSiteTests.HiddenFields(page).Where(f => f.Key != "__EVENTTARGET").ToList();
                fields.Add(new KeyValuePair<string, string>("__EVENTTARGET", Regex.Match(row, "[\\w$]+\\$DeleteCommand").Value));
                var answer = _client.PostAsync("my-page/address-book/", new FormUrlEncodedContent(fields)).Result;
                string html = answer.Content.ReadAsStringAsync().Result;
                Assert.True(answer.IsSuccessStatusCode, html);
                Assert.DoesNotContain(line + " " + tag, html);
                return html;
            };
            book = delete(book, "1 Billing St");
            Assert.Contains("No default billing address is set.", block(book, "enoEditInfoDefaultBilling"));
            Assert.Contains("2 Shipping St " + tag, block(book, "enoEditInfoBilling"));
            book = delete(book, "2 Shipping St");
            Assert.Contains("No default shipping address is set.", block(book, "enoEditInfoBilling"));
            book = delete(book, "3 Plain St");
            Assert.DoesNotContain(tag, book);
        }

        /// <summary>Logs the member in on the way to the page (member/wine, web.config's forms credentials) and answers the page.</summary>
        private string LogIn(string path)
        {
            var logInPage = _client.GetAsync(path).Result;
            var logIn = BackOfficeSiteTests.HiddenFields(logInPage.Content.ReadAsStringAsync().Result);
            logIn.Add(new KeyValuePair<string, string>("LoginControl$UserName", "member"));
            logIn.Add(new KeyValuePair<string, string>("LoginControl$Password", "wine"));
            logIn.Add(new KeyValuePair<string, string>("LoginControl$LoginButton", "Log In"));
            return _client.PostAsync(logInPage.RequestMessage.RequestUri, new FormUrlEncodedContent(logIn)).Result.Content.ReadAsStringAsync().Result;
        }
    }
}
