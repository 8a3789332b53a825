using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Commerce.Tests.Part007;
using Commerce.Tests.Part010;
using Xunit;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// Part 002's gadgets (on the host's dashboard), REST store, criterion editors and edit pages as the back office running
    /// in xsp4 serves them (the shell module "Commerce" of its web.config, the pages by their paths), for the administrator,
    /// who holds the role CmsEditors, with the texts of part 002's language file. The catalog lists stop at the catalog's
    /// licence check.
    /// </summary>
    [Collection("ServiceLocator")]
    public class ShellModuleSiteTests : IClassFixture<BackOfficeSiteTests>
    {
        private const string GadgetId = "?gadgetId=5d7e1c7a-4b1e-4f7e-9a55-2d1d2a0e3b11";
        private const string Licence = "No valid licence was found for Mediachase.Commerce.Catalog.CatalogContext.";
        private const string PlugIn = "EPiServer/CMS/PlugIn.aspx?plugin=EPiServer.Business.Commerce.UI.Edit.";
        private readonly BackOfficeSiteTests _site;

        public ShellModuleSiteTests(BackOfficeSiteTests site)
        {
            _site = site;
            _site.LogInAsAdministrator("EPiServer/Commerce/OrderGadget/Index" + GadgetId);
        }

        [Fact]
        public void The_dashboard_shows_the_gadgets_the_order_gadget_reports_this_years_sales_and_the_store_lists_the_markets()
        {
            // A box for each gadget, with its init method and menu; the scripts, styles and icons named are served.
            string dashboard = BackOfficeSiteTests.Get(_site, "EPiServer/Dashboard");
            Assert.Equal(new[] { "epi.CmoGadget.init", "epi.orderGadget.init", "" }, Regex.Matches(dashboard, "data-init=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
            Assert.Equal(2, Regex.Matches(dashboard, "data-action=\"Configure\"").Count);
            var resources = Regex.Matches(dashboard, "(?:src|href)=\"/([^\"]+\\.(?:js|css|png))\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            Assert.Equal(8, resources.Count);
            Assert.All(resources, r => Assert.Equal(HttpStatusCode.OK, _site.Client.GetAsync(r).Result.StatusCode));

            // Two completed orders of this year in a currency of their own: their gross and net sales, and the counts.
            const string order = "EPiServer/Commerce/OrderGadget/";
            Assert.Contains("Update interval: 30", BackOfficeSiteTests.Get(_site, order + "Index" + GadgetId));
            string currency = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                SalesGadgetTests.PlaceOrder(host, currency, 100m, 15m, DateTime.UtcNow.AddMinutes(-1), "Completed");
                SalesGadgetTests.PlaceOrder(host, currency, 50m, 0m, DateTime.UtcNow.AddMinutes(-1), "Completed");
            }
            string report = BackOfficeSiteTests.Get(_site, order + "ShowReport" + GadgetId);
            Assert.Contains("<tr><td>" + currency + "</td><td>150.00</td><td>135.00</td></tr>", report);
            Assert.True(int.Parse(Regex.Match(report, "Orders today</th>.*?<td>(\\d+)</td>", RegexOptions.Singleline).Groups[1].Value) >= 2);

            // Its settings refuse an interval below one with the language file's text, and save another.
            Assert.Contains("The update interval must be a whole number of at least 1.", Post(order + "Configure" + GadgetId, order + "StoreConfiguration" + GadgetId, "UpdateInterval", "0").Content);
            Assert.Contains("data-update-interval=\"5\"", Post(order + "Configure" + GadgetId, order + "StoreConfiguration" + GadgetId, "UpdateInterval", "5").Content);

            var store = _site.Client.GetAsync("EPiServer/Commerce/stores/commercestructure/?query=getallmarkets").Result;
            Assert.Equal("application/json", store.Content.Headers.ContentType.MediaType);
            Assert.Contains("{\"MarketId\":\"DEFAULT\",\"MarketName\":\"Default Market\"}", store.Content.ReadAsStringAsync().Result);

            // A controller that the module does not have is not found.
            Assert.Equal(HttpStatusCode.NotFound, _site.Client.GetAsync("EPiServer/Commerce/NoSuch/Index").Result.StatusCode);
        }

        [Fact]
        public void The_campaign_monitor_gadget_adds_edits_and_deletes_monitors_and_the_overview_gadget_keeps_its_interval()
        {
            const string cmo = "EPiServer/Commerce/CmoGadget/";
            Post(cmo + "Add" + GadgetId, cmo + "Add" + GadgetId, "Name", "Shirt views", "Code", "SHIRT", "Type", "View", "ApplicationKey", "k1", "Url", "http://127.0.0.1:9/kpi");
            Assert.Contains("<td>SHOE</td>", Post(cmo + "Add" + GadgetId, cmo + "Add" + GadgetId, "Name", "Shoe orders", "Code", "SHOE", "Type", "Order", "ApplicationKey", "k2", "Url", "http://127.0.0.1:9/kpi").Content);
            // A monitor without a URL, or one like another, gets the add form again with the error.
            Assert.Contains("Enter the URL of the KPI service.", Post(cmo + "Add" + GadgetId, cmo + "Add" + GadgetId, "Name", "Hat views", "Code", "HAT", "Type", "View", "ApplicationKey", "k3", "Url", "").Content);
            Assert.Contains("validation-summary-errors", Post(cmo + "Add" + GadgetId, cmo + "Add" + GadgetId, "Name", "Shoes", "Code", "SHOE", "Type", "Order", "ApplicationKey", "k2", "Url", "http://127.0.0.1:9/kpi").Content);

            string list = BackOfficeSiteTests.Get(_site, cmo + "Index" + GadgetId);
            string edit = WebUtility.HtmlDecode(Regex.Match(list, "href=\"/(EPiServer/Commerce/CmoGadget/Edit[^\"]*)\">Shirt views<").Groups[1].Value);
            Assert.Contains("value=\"SHIRT\"", BackOfficeSiteTests.Get(_site, edit));
            string id = Regex.Match(edit, "monitorId=([^&]+)").Groups[1].Value;
            list = Post(edit, cmo + "Edit" + GadgetId, "Id", id, "Name", "Shirt views", "Code", "SHIRT", "Type", "View", "ApplicationKey", "k1", "Url", "http://127.0.0.1:9/kpi2").Content;
            Assert.Contains("http://127.0.0.1:9/kpi2", list);
            Assert.DoesNotContain("HAT", list);

            // The checked monitor is deleted, the other stays.
            var rows = Regex.Matches(list, "name=\"(TableRows\\[\\d+\\])\\.Id\" type=\"hidden\" value=\"([^\"]+)\"").Cast<Match>().ToList();
            var values = rows.SelectMany(r => new[] { r.Groups[1].Value + ".Id", r.Groups[2].Value, r.Groups[1].Value + ".IsSelected", r.Groups[2].Value == id ? "false" : "true" });
            list = Post(cmo + "Index" + GadgetId, cmo + "Delete" + GadgetId, values.ToArray()).Content;
            Assert.Contains("<td>SHIRT</td>", list);
            Assert.DoesNotContain("<td>SHOE</td>", list);

            // The overview gadget refuses an interval below one and saves another; its counts stop at the licence check.
            const string overview = "EPiServer/Commerce/Overview/";
            Assert.Contains("value=\"30\"", BackOfficeSiteTests.Get(_site, overview + "Configure" + GadgetId));
            Assert.Contains("The refresh interval must be greater than zero.", Post(overview + "Configure" + GadgetId, overview + "StoreConfiguration" + GadgetId, "RefreshInterval", "0").Content);
            var saved = Post(overview + "Configure" + GadgetId, overview + "StoreConfiguration" + GadgetId, "RefreshInterval", "15");
            Assert.Contains(Licence, saved.Content);
            Assert.Contains("value=\"15\"", BackOfficeSiteTests.Get(_site, overview + "Configure" + GadgetId));
        }

        [Fact]
        public void The_criterion_editors_show_the_settings_posted_to_them()
        {
            const string editors = "EPiServer/Commerce/";
            string frequency = Post(null, editors + "OrdersFrequency/Edit", "namingContainer", "c1", "times", "4", "days", "30").Content;
            Assert.Contains("name=\"times\" type=\"text\" value=\"4\"", frequency);
            Assert.Contains("name=\"days\" type=\"text\" value=\"30\"", frequency);
            Assert.Contains("name=\"days\" type=\"text\" value=\"7\"", Post(null, editors + "RecentOrders/Edit", "namingContainer", "c2", "days", "7").Content);

            string spent = Post(null, editors + "RecentSpent/Edit", "namingContainer", "c3", "total", "99.5", "currency", "SEK", "days", "7").Content;
            Assert.Contains("<option selected=\"selected\" value=\"SEK\">", spent);
            Assert.Contains("<option value=\"USD\">", spent);
            // An unknown currency leaves none chosen.
            Assert.DoesNotContain("selected=\"selected\"", Post(null, editors + "RecentSpent/Edit", "namingContainer", "c3", "currency", "XXX").Content);

            string born = Post(null, editors + "CustomerProperties/Edit", "namingContainer", "c4", "propertyName", "birthdate", "propertyValue", "1980-01-01|1990-12-31").Content;
            Assert.Contains("<option selected=\"selected\" value=\"birthdate\">", born);
            Assert.Contains("name=\"todate\" type=\"text\" value=\"1990-12-31\"", born);
            Assert.Contains("<option value=\"USA\">", born);
            // A date range without both ends leaves the dates empty.
            Assert.Contains("name=\"fromdate\" type=\"text\" value=\"\"", Post(null, editors + "CustomerProperties/Edit", "namingContainer", "c4", "propertyName", "birthdate", "propertyValue", "1980-01-01").Content);

            // The product criterion's node list is read from the catalog.
            Assert.Contains(Licence, Post(null, editors + "ProductInCartOrWishList/Edit", "namingContainer", "c5", "comparisonType", "FromCategory").Content);
        }

        [Fact]
        public void The_tag_cloud_admin_lists_the_tags_renames_one_and_deletes_one()
        {
            // The dynamic data store stand-in keeps the tags in the site's memory: a page of the test's own puts three there.
            File.WriteAllText(Path.Combine(_site.WebRoot, "seed-tags.aspx"), "<%@ Page Language=\"C#\" %><% foreach (string name in new[] { \"merlot\", \"rioja\", \"chablis\" }) "
                + "EPiServer.Business.Commerce.Tags.TagFactory.Instance.Update(new EPiServer.Business.Commerce.Tags.Tag(name, name.Length)); %>");
            BackOfficeSiteTests.Get(_site, "seed-tags.aspx");
            const string cloud = PlugIn + "Plugin.TagCloudActionWindow,%20EPiServer.Business.Commerce.UI";
            string html = BackOfficeSiteTests.Get(_site, cloud);
            Assert.Equal(new[] { "chablis", "merlot", "rioja" }, Tags(html).Select(t => t.Key));

            html = Click(cloud, html, Tags(html).Single(t => t.Key == "merlot").Value + "deleteImageButton");
            Assert.Equal(new[] { "chablis", "rioja" }, Tags(html).Select(t => t.Key));

            // The edited tag may not take another tag's name.
            string row = Tags(html).Single(t => t.Key == "chablis").Value;
            html = Click(cloud, html, row + "editImageButton");
            html = Click(cloud, html, row + "saveImageButton", row + "tagNameTextBox", "Rioja", row + "hitCountTextBox", "9");
            Assert.Contains("Another tag has this name.", html);
            html = Click(cloud, html, row + "saveImageButton", row + "tagNameTextBox", "chablis premier cru", row + "hitCountTextBox", "9");
            Assert.Contains("<td>chablis premier cru</td><td>9</td>", html);
        }

        [Fact]
        public void The_edit_dialogs_open_and_their_catalog_reads_stop_at_the_licence_check()
        {
            Assert.Contains("id=\"Form1\"", BackOfficeSiteTests.Get(_site, "Edit/DynamicContentPreview.aspx"));

            // The product picker's settings list the configured templates and save the product and template chosen.
            const string picker = PlugIn + "ProductPicker.DynamicContent.ProductPickerDynamicContent,%20EPiServer.Business.Commerce.UI";
            const string bundle = "~/Templates/Welvoria/Units/Placeable/BundleBuyModule.ascx";
            string html = BackOfficeSiteTests.Get(_site, picker);
            Assert.Contains("<option selected=\"selected\" value=\"~/Templates/Welvoria/Units/Placeable/BuyModule.ascx\">", html);
            string state = Regex.Match(Read(_site.PostForm(picker, html, "ctl02$productpicker$productCode", "SHIRT", "ctl02$dropDownDisplayPath", bundle, "OkButton", "OK")),
                "id=\"SavedState\">([^<]*)<").Groups[1].Value;
            Assert.Equal("5|SHIRT" + bundle, state);
            Assert.Contains("<option selected=\"selected\" value=\"" + bundle + "\">", BackOfficeSiteTests.Get(_site, picker + "&state=" + Uri.EscapeDataString("0|" + bundle)));
            Assert.Contains(Licence, Read(_site.Client.GetAsync(picker + "&state=" + Uri.EscapeDataString(state)).Result));

            // The link dialog opens for a new link; an existing link's product and the link made on OK are read from the catalog.
            const string link = "Edit/ProductPicker/ProductLink/ProductLinkProperties.aspx?language=en";
            html = BackOfficeSiteTests.Get(_site, link);
            Assert.Contains("<option value=\"_blank\">", html);
            Assert.Contains(Licence, Read(_site.PostForm(link, html, "ctl00$MainRegion$selectProductControl$productCode", "SHIRT", "ctl00$MainRegion$OkButton", "OK")));
            Assert.Contains(Licence, Read(_site.Client.GetAsync(link + "&url=%2Fviner%2Fmargaux.aspx").Result));

            Assert.Contains(Licence, Read(_site.Client.GetAsync("Edit/CatalogNodeBrowser/CatalogNodeBrowser.aspx").Result));

            // An edit page with the node browser property (a page of the test's own): its button opens the browser through
            // the script it registers, and the code put in its hidden box is what the property saves.
            File.WriteAllText(Path.Combine(_site.WebRoot, "node-property.aspx"), "<%@ Page Language=\"C#\" %><script runat=\"server\">"
                + "EPiServer.Core.PropertyString property = new EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.SpecializedProperties.CatalogNodeBrowserProperty();"
                + "EPiServer.Web.PropertyControls.PropertyDataControl control; protected override void OnInit(EventArgs e) { base.OnInit(e);"
                + "control = (EPiServer.Web.PropertyControls.PropertyDataControl)property.CreatePropertyControl(); control.ID = \"node\";"
                + "control.RenderType = EPiServer.Core.RenderType.EditPanel; form1.Controls.Add(control); }"
                + "protected void Save(object s, EventArgs e) { control.ApplyChanges(); saved.Text = \"Saved: \" + property.Value; }</script>"
                + "<html><body><form id=\"form1\" runat=\"server\"><asp:Button ID=\"save\" runat=\"server\" Text=\"Save\" OnClick=\"Save\" />"
                + "<asp:Literal ID=\"saved\" runat=\"server\" /></form></body></html>");
            html = BackOfficeSiteTests.Get(_site, "node-property.aspx");
            Assert.Contains("onclick=\"BrowserButtonClick(&#39;/Edit/CatalogNodeBrowser/CatalogNodeBrowser.aspx", html);
            Assert.Contains("src=\"/ClientResources/CatalogNodeBrowser/CatalogNodeBrowser.js\"", html);
            Assert.Equal(HttpStatusCode.OK, _site.Client.GetAsync("ClientResources/CatalogNodeBrowser/CatalogNodeBrowser.js").Result.StatusCode);
            Assert.Contains("Saved: RIOJA", Read(_site.PostForm("node-property.aspx", html, "node$hiddenField", "RIOJA", "save", "Save")));
        }

        /// <summary>Posts the values to the MVC action, with the anti-forgery token of the form at <paramref name="formUrl"/> unless null.</summary>
        private (HttpStatusCode Status, string Content) Post(string formUrl, string action, params string[] values)
        {
            var fields = new List<KeyValuePair<string, string>>();
            if (formUrl != null)
            {
                string form = BackOfficeSiteTests.Get(_site, formUrl);
                fields.Add(new KeyValuePair<string, string>("__RequestVerificationToken", Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value));
            }
            for (int i = 0; i < values.Length; i += 2)
                fields.Add(new KeyValuePair<string, string>(values[i], values[i + 1]));
            var response = _site.Client.PostAsync(action, new FormUrlEncodedContent(fields)).Result;
            return (response.StatusCode, Read(response));
        }

        private static string Read(HttpResponseMessage response) => response.Content.ReadAsStringAsync().Result;

        /// <summary>The tag cloud's listed tags, each with the name prefix of its row's controls.</summary>
        private static List<KeyValuePair<string, string>> Tags(string html) =>
            Regex.Matches(html, "<tr>\\s*<td>([^<]*)</td><td>\\d+</td><td>\\s*<input type=\"image\" name=\"([^\"]*\\$)editImageButton\"").Cast<Match>()
                .Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value)).ToList();

        /// <summary>Clicks the image button of the page, with the given names and values; returns the page.</summary>
        private string Click(string url, string html, string button, params string[] values)
        {
            var response = _site.PostForm(url, html, values.Concat(new[] { button + ".x", "1", button + ".y", "1" }).ToArray());
            string result = Read(response);
            Assert.True(response.IsSuccessStatusCode, result);
            return result;
        }
    }
}
