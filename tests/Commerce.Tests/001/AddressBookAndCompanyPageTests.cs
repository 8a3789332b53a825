using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Commerce.Tests.Part007;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The member's address book and company page in the site that the fixture starts: defaults deleted with their
    /// addresses, and the company account edited, its form shown by the details' Edit.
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

        [Fact]
        public void TheCompanysPrimaryContactEditsTheCompanyAccountFromTheDetails()
        {
            LogIn("my-page/");
            // The member's contact, made at the log-in, becomes the primary contact of an organization of its own.
            string name = "Vineyard " + Guid.NewGuid().ToString("N").Substring(0, 8);
            PrimaryKeyId? owner;
            Organization organization;
            CustomerContact member;
            using (new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                DataContext.Current = new DataContext(Part015.DatabaseHost.ConnectionString);
                member = CustomerContext.Current.GetContactByUserId("String:member");
                owner = member.OwnerId;
                organization = Organization.CreateInstance();
                organization.Name = name;
                organization.PrimaryContactId = member.PrimaryKeyId;
                organization = organization.SaveChanges();
                member.OwnerId = organization.PrimaryKeyId;
                member.SaveChanges();
            }
            try
            {
                const string unit = "ctl00$MainContent$EditCompanyAccountControl$";
                Func<string, string, string, string, string> postBack = (page, command, companyName, category) =>
                {
                    var fields = BackOfficeSiteTests.HiddenFields(page).Where(f => f.Key != "__EVENTTARGET").ToList();
                    fields.Add(new KeyValuePair<string, string>("__EVENTTARGET", Regex.Match(page, "[\\w$]+\\$" + command).Value));
                    if (companyName != null)
                    {
                        fields.Add(new KeyValuePair<string, string>(unit + "CompanyNameText", companyName));
                        fields.Add(new KeyValuePair<string, string>(unit + "BusinessCategoryList", category));
                    }
                    return _client.PostAsync("company/", new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
                };
                string company = _client.GetStringAsync("company/").Result;
                Assert.Contains("<h2>" + name + "</h2>", company);
                Assert.DoesNotContain("enoEditCompanyAccount", company);

                // Edit hides the details and shows the form with the company's name and the enum's categories.
                string form = postBack(company, "EditSettingsCommand", null, null);
                Assert.DoesNotContain("enoCompanyDetails", form);
                Assert.Contains("value=\"" + name + "\"", form);
                Assert.Contains("<option value=\"Education\">Education</option>", form);

                // An empty name is refused with the language file's text, and the form stays.
                string refused = postBack(form, "SaveCommand", "", "Education");
                Assert.Matches("_RequiredCompanyText\"[^>]*>Required\\.<", refused);
                Assert.DoesNotContain("enoCompanyDetails", refused);

                // A new name and category are saved, and the details show them again.
                string saved = postBack(refused, "SaveCommand", name + " AB", "Education");
                Assert.Contains("<h2>" + name + " AB</h2>", saved);
                Assert.DoesNotContain("enoEditCompanyAccount", saved);

                // Cancel goes back to the details, with nothing changed.
                form = postBack(saved, "EditSettingsCommand", null, null);
                Assert.Contains("<option selected=\"selected\" value=\"Education\">Education</option>", form);
                string cancelled = postBack(form, "CancelCommand", "Other", "Automotive");
                Assert.Contains("<h2>" + name + " AB</h2>", cancelled);
                Assert.DoesNotContain("enoEditCompanyAccount", cancelled);
                using (new Part010.CommerceDatabaseHost("ReadWrite"))
                {
                    DataContext.Current = new DataContext(Part015.DatabaseHost.ConnectionString);
                    var read = CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.Value);
                    Assert.Equal(name + " AB", read.Name);
                    Assert.Equal("Education", read.BusinessCategory);
                }
            }
            finally
            {
                using (new Part010.CommerceDatabaseHost("ReadWrite"))
                {
                    DataContext.Current = new DataContext(Part015.DatabaseHost.ConnectionString);
                    member = CustomerContext.Current.GetContactByUserId("String:member");
                    member.OwnerId = owner;
                    member.SaveChanges();
                }
            }
        }

        /// <summary>The log-in page opened with no page to go back to: the member logged in ends on the start page.</summary>
        [Fact]
        public void AMemberLoggingInWithNoPageToGoBackToEndsOnTheStartPage()
        {
            string start = LogIn("Util/login.aspx");
            Assert.Contains("<h1>Welcome to Welvoria</h1>", start);
            Assert.Contains(">Logout</a>", start);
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
