using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using EPiServer.Commerce.Order;
using Xunit;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// Starts the back office's web root in xsp4 (the patched copy that stubs/Xsp writes) on a free port, with the
    /// database stand-in on SQLSERVER_PORT or 1433, and logs in, opens a view, saves a market and logs out as an
    /// administrator would.
    /// </summary>
    [Collection("ServiceLocator")]
    public class BackOfficeSiteTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "backoffice" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;
        private readonly HttpClient _client;

        public BackOfficeSiteTests() : this(config => config)
        {
        }

        /// <summary>Starts the site with its copy of web.config changed by <paramref name="configure"/> too.</summary>
        internal BackOfficeSiteTests(Func<string, string> configure)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Commerce.sln")))
                root = Path.GetDirectoryName(root);
            string site = Path.Combine(root, "007_Mediachase", "src", "Commerce", "Manager");

            // The web root in a folder of its own: the site's files, and web.config pointed at the stand-in's port.
            string webRoot = Path.Combine(_work, "root");
            string xsp = Path.Combine(_work, "xsp");
            Directory.CreateDirectory(webRoot);
            foreach (string path in Directory.GetFileSystemEntries(site))
                if (Path.GetFileName(path) != "web.config")
                    Process.Start("ln", $"-s \"{path}\" \"{Path.Combine(webRoot, Path.GetFileName(path))}\"").WaitForExit();
            string port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";
            string config = Regex.Replace(File.ReadAllText(Path.Combine(site, "web.config")), @"127\.0\.0\.1,\d+", "127.0.0.1," + port);
            File.WriteAllText(Path.Combine(webRoot, "web.config"), configure(config));
            Assert.Equal(0, Xsp.Program.Main(new[] { xsp }));

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int sitePort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var start = new ProcessStartInfo("mono",
                $"\"{Path.Combine(xsp, "xsp4.exe")}\" --applications /:{webRoot} --port {sitePort} --address 127.0.0.1 --nonstop")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = webRoot
            };
            start.EnvironmentVariables["MONO_PATH"] = xsp;
            _server = Process.Start(start);
            _server.OutputDataReceived += (sender, e) => { };
            _server.BeginOutputReadLine();
            _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false })
            {
                BaseAddress = new Uri($"http://127.0.0.1:{sitePort}/"),
                Timeout = TimeSpan.FromMinutes(2)
            };
            for (int i = 0; i < 60; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", sitePort))
                        return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(500);
                }
            }
            throw new TimeoutException("xsp4 did not listen on " + sitePort);
        }

        [Fact]
        public void AdministratorLogsInOpensTheMarketListViewSavesAMarketAndLogsOut()
        {
            // The first request starts the site; an anonymous user is sent to the log-in page.
            const string marketList = "Apps/Shell/Pages/episerverdefault.aspx?_a=Markets&_v=MarketList";
            var anonymous = _client.GetAsync(marketList).Result;
            Assert.Equal(HttpStatusCode.Found, anonymous.StatusCode);
            Assert.Contains("EpiServerLogin.aspx?ReturnUrl=", anonymous.Headers.Location.ToString());

            // A wrong password is refused on the page; the administrator's own is let in and sent back to the view.
            Assert.Contains("Login failed. Please try again.", LogIn("store!", marketList).Content.ReadAsStringAsync().Result);
            var logIn = LogIn("store", marketList);
            Assert.Equal(HttpStatusCode.Found, logIn.StatusCode);
            Assert.Contains("_a=Markets", logIn.Headers.Location.ToString());

            // The shell finds the view of the query string in its app's configuration, loads its control (which reads
            // the markets from the database) and shows the left menu.
            var view = _client.GetAsync(marketList).Result;
            string html = view.Content.ReadAsStringAsync().Result;
            Assert.True(view.IsSuccessStatusCode, html);
            Assert.Contains("<h2>Markets</h2>", html);
            Assert.Contains("href=\"episerverdefault.aspx?_a=Markets&amp;_v=MarketList\"", html);
            Assert.Contains("MarketsListView", html);

            // A market saved through the market edit view (its tab's fields, then its save button) opens in it again.
            const string marketEdit = "Apps/Shell/Pages/episerverdefault.aspx?_a=Markets&_v=Market-Edit";
            var save = PostBack(marketEdit, "View$ViewControl$MarketEditTab$MarketID", "SITE",
                "View$ViewControl$MarketEditTab$MarketName", "Site market", "View$EditSaveControl$SaveButton", "OK");
            Assert.True(save.IsSuccessStatusCode, save.Content.ReadAsStringAsync().Result);
            Assert.Contains("value=\"Site market\"", _client.GetAsync(marketEdit + "&MarketId=SITE").Result.Content.ReadAsStringAsync().Result);

            // A view that no app configures is not found.
            Assert.Equal(HttpStatusCode.NotFound, _client.GetAsync("Apps/Shell/Pages/episerverdefault.aspx?_a=Markets&_v=NoSuchView").Result.StatusCode);

            // Logging out ends the session's ticket: the shell sends to the log-in page again.
            var logOut = _client.GetAsync("LogOut.aspx").Result;
            Assert.Contains("You are logged out.", logOut.Content.ReadAsStringAsync().Result);
            Assert.Equal(HttpStatusCode.Found, _client.GetAsync(marketList).Result.StatusCode);

            // A contact's login made and its password changed in the back office's own dialogs is one of the commerce
            // membership, which the log-in checks: the new password lets it in, the first does not; once wrong passwords
            // have locked it the page says so.
            LogIn("store", marketList);
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            const string views = "Apps/Shell/Pages/episerverdefault.aspx?_a=Customer&_v=";
            string contactId;
            using (new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                var contact = Mediachase.Commerce.Customers.CustomerContact.CreateInstance();
                contact.FirstName = "Ann";
                contact.LastName = name;
                contactId = contact.SaveChanges().PrimaryKeyId.ToString();
            }
            Assert.True(PostBack(views + "MembershipAccount-Edit&ContactId=" + contactId, "__EVENTTARGET", "View$btnSave",
                "View$UserNameTextBox", name, "View$TbPassword", "first1", "View$tbEmailText", name + "@example.com",
                "View$IsApproved$MySelectList", "True").IsSuccessStatusCode);
            Assert.True(PostBack(views + "MembershipAccount-ChangePassword&UserName=" + name, "__EVENTTARGET", "View$btnSave",
                "View$TbNewPassword", "second2").IsSuccessStatusCode);
            _client.GetAsync("LogOut.aspx").Wait();
            Assert.Equal(HttpStatusCode.OK, LogIn("first1", marketList, name).StatusCode);
            Assert.Equal(HttpStatusCode.Found, LogIn("second2", marketList, name).StatusCode);
            _client.GetAsync("LogOut.aspx").Wait();
            string page = null;
            for (int i = 0; i < 5; i++)
                page = LogIn("wrong1", marketList, name).Content.ReadAsStringAsync().Result;
            Assert.Contains("Your account is locked.", page);
            Assert.Contains("Your account is locked.", LogIn("second2", marketList, name).Content.ReadAsStringAsync().Result);
        }

        /// <summary>
        /// A purchase order saved in the database opens in its object view with its short information and shipments; the
        /// view's hold command puts it on hold (then only release is offered) and its release command takes it back, each
        /// with the order's system note. A warehouse saved through its edit view and checked in the warehouse list is deleted.
        /// </summary>
        [Fact]
        public void AdministratorPutsAPurchaseOrderOnHoldAndReleasesIt()
        {
            using (var host = new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                var factory = host.Get<IOrderGroupFactory>();
                var cart = repository.Create<ICart>(Guid.NewGuid(), "Default");
                cart.MarketId = Mediachase.Commerce.MarketId.Default;
                cart.Currency = new Mediachase.Commerce.Currency("USD");
                var form = factory.CreateOrderForm(cart);
                cart.Forms.Add(form);
                var shipment = factory.CreateShipment(cart);
                shipment.WarehouseCode = "default";
                cart.AddShipment(form, shipment);
                var lineItem = factory.CreateLineItem("shirt", cart);
                lineItem.Quantity = 2;
                lineItem.PlacedPrice = 10m;
                cart.AddLineItem(shipment, lineItem);
                repository.Save(cart);
                int orderId = repository.SaveAsPurchaseOrder(cart).OrderGroupId;
                string order = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=PurchaseOrder-ObjectView&id=" + orderId;
                LogIn("store", order);
                string html = _client.GetAsync(order).Result.Content.ReadAsStringAsync().Result;
                Assert.Contains("<h2>Purchase order</h2>", html);
                Assert.Contains("In progress", html);
                Assert.Contains("Shipment #1", html);

                html = RunCommand(order, html, "HoldOrder");
                Assert.Contains("On hold", html);
                Assert.DoesNotContain("id=\"HoldOrder\"", html);
                html = RunCommand(order, html, "ReleaseHoldOrder");
                Assert.Contains("In progress", html);
                Assert.Contains("id=\"HoldOrder\"", html);
                Assert.Equal(new[] { "Change order status: OnHold", "Change order status: InProgress" },
                    repository.Load<IPurchaseOrder>(orderId).Notes.Select(n => n.Detail));

                // A warehouse saved through its edit view (its fields and its address tab's) is in the warehouse list, whose
                // delete command deletes the checked warehouse (no active order ships from it).
                var warehouses = host.Get<Mediachase.Commerce.Inventory.IWarehouseRepository>();
                const string tab = "View$ViewControl$WarehouseAddressEditTab$";
                Assert.Equal(HttpStatusCode.Found, PostBack("Apps/Shell/Pages/episerverdefault.aspx?_a=Catalog&_v=Warehouse-Edit",
                    "View$Code", "SITE", "View$Name", "Site warehouse", "View$IsActive", "on", tab + "FirstName", "Ann",
                    tab + "LastName", "Lee", tab + "Line1", "1 Main St", tab + "City", "Springfield", tab + "CountryCode", "USA",
                    tab + "CountryName", "United States", tab + "PostalCode", "12345", tab + "RegionName", "IL",
                    tab + "Email", "ann@example.com", "View$EditSaveControl$SaveButton", "OK").StatusCode);
                Assert.Equal("Springfield", warehouses.Get("SITE").ContactInformation.City);
                const string warehouseList = "Apps/Shell/Pages/episerverdefault.aspx?_a=Catalog&_v=WarehouseList";
                // The list shows 20 warehouses a page in their sort order, a new one last: its pager's next pages are
                // looked through until the page shows the warehouse or none is left.
                Func<string> pageOfSite = () =>
                {
                    string page = _client.GetAsync(warehouseList).Result.Content.ReadAsStringAsync().Result;
                    Match next;
                    for (int number = 1; !page.Contains("Site warehouse")
                        && (next = Regex.Match(page, "<span>" + number + "</span>&nbsp;<a href=\"javascript:__doPostBack\\(&#39;([^&]+)&#39;")).Success; number++)
                        page = PostPage(warehouseList, page, "__EVENTTARGET", next.Groups[1].Value).Content.ReadAsStringAsync().Result;
                    return page;
                };
                html = pageOfSite();
                Assert.Contains("Site warehouse", html);
                html = RunCommand(warehouseList, html, "DeleteWarehouse",
                    "View_MyListView_MainListView_checkedItems", warehouses.Get("SITE").WarehouseId + ";");
                Assert.DoesNotContain("Site warehouse", html);
                Assert.DoesNotContain("Site warehouse", pageOfSite());
            }
        }

        /// <summary>
        /// Posts the page back as the script of its toolbar button (a link), or of a buttons holder's button (whose client id
        /// ends in the button's id), does: to the shell's command manager, with the command.
        /// </summary>
        private string RunCommand(string url, string html, string button, params string[] values)
        {
            string tag = Regex.Match(html, "<[^>]*\\bid=\"(?:[^\"]*_)?" + button + "\"[^>]*>").Value;
            var script = WebUtility.HtmlDecode(Regex.Match(tag, "(?:href|onclick)=\"javascript:([^\"]*)\"").Groups[1].Value);
            var call = Regex.Match(script, @"raiseScriptCommandHandler\('[^']*', '(.*)'\)");
            Assert.True(call.Success, script);
            var fields = HiddenFields(html);
            fields.RemoveAll(f => f.Key == "__EVENTTARGET" || f.Key == "__EVENTARGUMENT");
            fields.Add(new KeyValuePair<string, string>("__EVENTTARGET", "CM"));
            fields.Add(new KeyValuePair<string, string>("__EVENTARGUMENT", call.Groups[1].Value));
            for (int i = 0; i < values.Length; i += 2)
            {
                fields.RemoveAll(f => f.Key == values[i]);
                fields.Add(new KeyValuePair<string, string>(values[i], values[i + 1]));
            }
            var response = _client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
            string result = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, result);
            return result;
        }

        /// <summary>Posts the log-in form, as a browser would, as the user (admin unless named) with the password given.</summary>
        private HttpResponseMessage LogIn(string password, string returnUrl, string userName = "admin")
        {
            string url = "EpiServerLogin.aspx?ReturnUrl=" + Uri.EscapeDataString("/" + returnUrl);
            string form = _client.GetAsync(url).Result.Content.ReadAsStringAsync().Result;
            var fields = HiddenFields(form);
            string login = Regex.Match(form, "name=\"([^\"]*)UserName\"").Groups[1].Value;
            fields.Add(new KeyValuePair<string, string>(login + "UserName", userName));
            fields.Add(new KeyValuePair<string, string>(login + "Password", password));
            fields.Add(new KeyValuePair<string, string>(login + "LoginButton", "Log in"));
            return _client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
        }

        internal static List<KeyValuePair<string, string>> HiddenFields(string form)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (Match hidden in Regex.Matches(form, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
                fields.Add(new KeyValuePair<string, string>(hidden.Groups[1].Value, WebUtility.HtmlDecode(hidden.Groups[2].Value)));
            return fields;
        }

        /// <summary>Gets the page and posts its form back with its hidden fields and the given names and values.</summary>
        private HttpResponseMessage PostBack(string url, params string[] values)
        {
            return PostPage(url, _client.GetAsync(url).Result.Content.ReadAsStringAsync().Result, values);
        }

        /// <summary>Posts the form of the page given back with its hidden fields and the given names and values.</summary>
        internal HttpResponseMessage PostPage(string url, string page, params string[] values)
        {
            var fields = HiddenFields(page);
            for (int i = 0; i < values.Length; i += 2)
            {
                fields.RemoveAll(f => f.Key == values[i]);
                fields.Add(new KeyValuePair<string, string>(values[i], values[i + 1]));
            }
            return _client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
        }

        [Fact]
        public void AnUploadIsSavedToTheImportFolder()
        {
            Assert.Equal(HttpStatusCode.Found, LogIn("store", "Apps/Core/Uploader/DnDUploadHandler.ashx").StatusCode);
            var form = new MultipartFormDataContent();
            form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes("US,WA,0.065")), "file", "rates.csv");
            var upload = _client.PostAsync("Apps/Core/Uploader/DnDUploadHandler.ashx?datatype=tax", form).Result;
            Assert.True(upload.IsSuccessStatusCode, upload.Content.ReadAsStringAsync().Result);
            Assert.Equal("US,WA,0.065", File.ReadAllText(Path.Combine(_work, "root", "App_Data", "Import", "tax", "rates.csv")));
        }

        /// <summary>
        /// A file of the import folder is downloaded by its path, one outside it is not; a business-foundation file is
        /// downloaded by its id.
        /// </summary>
        [Fact]
        public void FilesAreDownloadedFromTheImportFolderAndTheBusinessFoundationFiles()
        {
            string folder = Path.Combine(_work, "root", "App_Data", "Import", "tax");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "rates.csv"), "US,WA,0.065");
            File.WriteAllText(Path.Combine(_work, "outside.txt"), "not to be downloaded");
            const string page = "Core/ImportExport/FileDownload.aspx?file=";
            LogIn("store", page);
            var download = _client.GetAsync(page + Uri.EscapeDataString(Path.Combine(folder, "rates.csv"))).Result;
            Assert.Equal("rates.csv", download.Content.Headers.ContentDisposition.FileName);
            Assert.Equal("US,WA,0.065", download.Content.ReadAsStringAsync().Result);

            // A path that leaves the import folder gets the page without the file.
            var outside = _client.GetAsync(page + Uri.EscapeDataString(Path.Combine(folder, "..", "..", "..", "..", "outside.txt"))).Result;
            Assert.True(outside.IsSuccessStatusCode);
            Assert.DoesNotContain("not to be downloaded", outside.Content.ReadAsStringAsync().Result);

            Guid uid;
            using (new Part015.DatabaseHost())
            {
                Mediachase.BusinessFoundation.Data.DataContext.Current = new Mediachase.BusinessFoundation.Data.DataContext(Part015.DatabaseHost.ConnectionString);
                uid = new Mediachase.BusinessFoundation.Data.Meta.FileInfo("logo.txt", new MemoryStream(new byte[] { 76, 79, 71, 79 })).FileUID;
            }
            var file = _client.GetAsync("Apps/MetaDataBase/MetaUI/Pages/Public/DownloadFile.aspx?FileUid=" + uid).Result;
            Assert.Equal("text/plain", file.Content.Headers.ContentType.MediaType);
            Assert.Equal("\"logo.txt\"", file.Content.Headers.ContentDisposition.FileName);
            Assert.Equal("LOGO", file.Content.ReadAsStringAsync().Result);
        }

        public void Dispose()
        {
            _client.Dispose();
            if (!_server.HasExited)
                _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_work, true);
        }

        /// <summary>The client of the running site, for the tests of the parts it hosts.</summary>
        internal HttpClient Client => _client;

        /// <summary>Logs in as the administrator, who holds the role CmsEditors.</summary>
        internal HttpResponseMessage LogInAsAdministrator(string returnUrl) => LogIn("store", returnUrl);

        /// <summary>Posts the page back with its hidden fields and the given names and values (a button's name posts its click).</summary>
        internal HttpResponseMessage PostBackForm(string url, params string[] values) => PostBack(url, values);

        /// <summary>Posts the given page's form back with its hidden fields and the given names and values.</summary>
        internal HttpResponseMessage PostForm(string url, string html, params string[] values)
        {
            var fields = HiddenFields(html);
            for (int i = 0; i < values.Length; i += 2)
            {
                fields.RemoveAll(f => f.Key == values[i]);
                fields.Add(new KeyValuePair<string, string>(values[i], values[i + 1]));
            }
            return _client.PostAsync(url, new FormUrlEncodedContent(fields)).Result;
        }

        /// <summary>The folder the running site is served from.</summary>
        internal string WebRoot => Path.Combine(_work, "root");

        /// <summary>Runs the command of the view's toolbar button, or of a buttons holder's button, as its script does; returns the page.</summary>
        internal string RunToolbarCommand(string url, string html, string button) => RunCommand(url, html, button);

        /// <summary>Gets the page of the running site, which must answer with success.</summary>
        internal static string Get(BackOfficeSiteTests site, string url)
        {
            var response = site.Client.GetAsync(url).Result;
            string html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, html);
            return html;
        }
    }
}
