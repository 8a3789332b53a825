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
using Commerce.Tests.Part007;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Assets;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// Starts the storefront's web root in xsp4 (the patched copy that stubs/Xsp writes) on a free port, with the
    /// database stand-in on SQLSERVER_PORT or 1433, and requests its pages and services as a visitor would.
    /// </summary>
    [Collection("ServiceLocator")]
    public partial class SiteTests : IDisposable
    {
        private readonly string _work = Path.Combine(Path.GetTempPath(), "site" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;
        private readonly HttpClient _client;
        private readonly CookieContainer _cookies = new CookieContainer();

        public SiteTests()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Commerce.sln")))
                root = Path.GetDirectoryName(root);
            string site = Path.Combine(root, "001_EPiServerBusinessCommerceWelvori", "src");

            // The web root in a folder of its own: the site's files, App_Data's in a folder of its own (the site keeps its
            // blob storage in App_Data/blobs), and web.config pointed at the stand-in's port.
            string webRoot = Path.Combine(_work, "root");
            string xsp = Path.Combine(_work, "xsp");
            Directory.CreateDirectory(Path.Combine(webRoot, "App_Data"));
            foreach (string path in Directory.GetFileSystemEntries(site).Concat(Directory.GetFileSystemEntries(Path.Combine(site, "App_Data"))))
                if (Path.GetFileName(path) != "web.config" && Path.GetFileName(path) != "App_Data")
                    Process.Start("ln", $"-s \"{path}\" \"{Path.Combine(webRoot, path.Substring(site.Length + 1))}\"").WaitForExit();
            string port = Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "1433";
            File.WriteAllText(Path.Combine(webRoot, "web.config"),
                Regex.Replace(File.ReadAllText(Path.Combine(site, "web.config")), @"127\.0\.0\.1,\d+", "127.0.0.1," + port));
            Assert.Equal(0, Xsp.Program.Main(new[] { xsp }));
            // The checkout rates the shipping methods of the site's language and loads the option control of each of its
            // payment methods from the method's folder: those that other tests saved in it (some of an option whose
            // gateway is no class here, or of a method with no folder in the site) are removed.
            CheckoutMarketTests.DeleteShippingMethods("en");
            using (var connection = new System.Data.SqlClient.SqlConnection(Part015.DatabaseHost.ConnectionString))
            using (var delete = new System.Data.SqlClient.SqlCommand("DELETE FROM [PaymentMethod] WHERE [LanguageId] = @Language", connection))
            {
                delete.Parameters.AddWithValue("@Language", "en");
                connection.Open();
                delete.ExecuteNonQuery();
            }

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
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            _server = Process.Start(start);
            _server.OutputDataReceived += (sender, e) => { };
            _server.BeginOutputReadLine();
            _client = new HttpClient(new HttpClientHandler { CookieContainer = _cookies })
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
        public void SiteStartsAndServesTheStartPageAndTheMiniCartService()
        {
            // The first request starts the site: the host's engine initializes the parts, then the page draws its image.
            var captcha = _client.GetAsync("Templates/Welvoria/Pages/Captcha.aspx").Result;
            byte[] image = captcha.Content.ReadAsByteArrayAsync().Result;
            Assert.True(captcha.IsSuccessStatusCode, System.Text.Encoding.UTF8.GetString(image));
            Assert.Equal("GIF", System.Text.Encoding.ASCII.GetString(image, 0, 3));

            // The content file's pages, routed by URL to the template of their page type: "/" to the start page's home
            // page template even where the web server maps it to the root's default document.
            string start = _client.GetStringAsync("").Result;
            Assert.Contains("<h1>Welcome to Welvoria</h1>", start);
            // ASP.NET's scripts (WebResource.axd) and jQuery, which the master page loads, are no catalog URLs; nor is
            // a script file that is not there, which is not found.
            Assert.Contains("function WebForm_", _client.GetStringAsync(WebUtility.HtmlDecode(Regex.Match(start, "/WebResource\\.axd\\?[^\"]+").Value)).Result);
            Assert.Contains("jQuery", _client.GetStringAsync("node_modules/jquery/dist/jquery.min.js").Result);
            // The scroll plug-in that the checkout's address steps register among the units' scripts is the npm package's.
            Assert.Contains("$.scrollTo", _client.GetStringAsync("Templates/Welvoria/Scripts/jquery.scrollTo.js").Result);
            Assert.Equal(HttpStatusCode.NotFound, _client.GetAsync("Templates/Welvoria/Scripts/jquery.missing.js").Result.StatusCode);
            // Each script that the page loads is there; the content file's carousel slides start the carousel's.
            foreach (Match script in Regex.Matches(start, "<script[^>]* src=\"([^\"]+)\""))
                Assert.True(_client.GetAsync(script.Groups[1].Value).Result.IsSuccessStatusCode, script.Groups[1].Value);
            Assert.Contains("CarouselControl_HomeSlide\").carousel({ images: photos, interval: 3 });", start);
            // The standard page's breadcrumbs leave out the catalogs' pages of the catalog page provider that web.config
            // mounts, which the provider reads from the catalog: the about-us page stops at the catalog's licence check.
            Assert.Contains("No valid licence", _client.GetAsync("about-us/").Result.Content.ReadAsStringAsync().Result);
            // The search page's product list and its scripts, which its unit registers.
            string search = _client.GetStringAsync("search/").Result;
            Assert.Contains("class=\"enoProductList\" data-service=\"/Services/SearchProductService.svc/\"", search);
            var scripts = Regex.Matches(search, "Scripts/jquery\\.(productlist|pager|addToCartUtil|compare|addtowishlist)\\.js").Cast<Match>().Select(m => m.Value).ToArray();
            Assert.Equal(5, scripts.Length);
            Assert.All(scripts, script => Assert.Contains("jQuery", _client.GetStringAsync("Templates/Welvoria/" + script).Result));
            // The checkout page sends an empty basket to the basket page that the start page's site configuration names.
            var checkout = _client.GetAsync("checkout/").Result;
            Assert.Equal("/basket/", checkout.RequestMessage.RequestUri.AbsolutePath);

            // The header's mini-cart of a visitor, in the default market of the profile: an empty cart in its currency.
            var miniCart = _client.GetAsync("Services/MiniCartService.svc/ObtainMiniCartContent").Result;
            string content = miniCart.Content.ReadAsStringAsync().Result;
            Assert.True(miniCart.IsSuccessStatusCode, content);
            Assert.Contains("\"FormattedSubtotal\":\"$0.00\",\"ItemCount\":0", content);

            // The sign-up's call refuses a bad address and a text that is not the captcha image's.
            Assert.Contains("NewsletterInvalidEmail", Post("NewsletterService.svc/RegisterEmail", "{\"email\":\"not an address\",\"secureText\":\"x\"}"));
            Assert.Contains("NewsletterInvalidSecureCode", Post("NewsletterService.svc/RegisterEmail", "{\"email\":\"eve@example.com\",\"secureText\":\"x\"}"));

            // The recent-reviews feed, written as the RSS document of the formatter that the service returns.
            string feed = _client.GetStringAsync("Services/FeedService.svc/mostrecentcomments/rss").Result;
            Assert.StartsWith("<rss version=\"2.0\"", feed);

            // A body that does not read as the operation's parameters is answered with a fault, and the site stays up.
            var unread = _client.PostAsync("Services/WishListService.svc/GetWishListProducts",
                new StringContent("{\"languageCode\":{\"a\":1}}", System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.Equal(HttpStatusCode.InternalServerError, unread.StatusCode);

            // The checkout's payment cost runs with the visitor's market and member, and stops at the empty cart.
            string cost = _client.GetStringAsync("Services/CheckoutService.svc/GetPaymentCost").Result;
            Assert.Contains("\"IsSuccess\":false,\"Message\":\"Your basket is empty.\"", cost);

            // A visitor is known by the anonymous id of System.Web's anonymous identification (web.config), so the address
            // step saves the address to the visitor's own cart (without that id the cart had no customer id to save under).
            var step = _client.PostAsync("Services/CheckoutService.svc/GetShippingOptionsForAddress", new StringContent("{\"address\":{\"Title\":\"Home\","
                + "\"FirstName\":\"Ann\",\"LastName\":\"Lee\",\"Email\":\"ann@example.com\",\"PhoneNumber\":\"555\",\"CountryCode\":\"USA\","
                + "\"PostalCode\":\"10001\",\"Line1\":\"1 Main St\",\"Town\":\"New York\"}}", System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.Contains("\"IsSuccess\":true", step.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ThePagesShowTheHeaderAndFooterAndAMemberSavesTheSettings()
        {
            // A visitor's page in the site's layout: the header's main menu (the start page's tab, the page's own tab
            // active), a text of the site's language file, the sign-up and the footer.
            string basket = _client.GetStringAsync("basket/").Result;
            Assert.Matches("<a [^>]*href=\"/\">Welvoria</a>", basket);
            Assert.Matches("enoMenuItem enoActive\">\\s*<a [^>]*href=\"/basket/\">Basket</a>", basket);
            Assert.Contains("<h3>Your local store</h3>", basket);
            Assert.Contains("Sign up for news of our wines.", basket);
            Assert.Contains("Copyright Welvoria", basket);

            // The page writes the visitor the anti-forgery token that the cart service checks: the add runs, up to the
            // catalog's licence check.
            Assert.NotNull(_cookies.GetCookies(_client.BaseAddress)["AntiForgery"]);
            var add = _client.PostAsync("Services/CartService.svc/AddToCart",
                new StringContent("{\"productCode\":\"red\",\"quantity\":1}", System.Text.Encoding.UTF8, "application/json")).Result;
            Assert.Contains("No valid licence", add.Content.ReadAsStringAsync().Result);

            // An image of the asset library at its path, past the catalog route: the element "red" of a root folder's
            // folder Wines, whose file is red.jpg in the site's blob storage; a path that matches no element is answered empty.
            string library = "Library" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var jpeg = new byte[] { 0xFF, 0xD8, 0xFF };
            FolderEntity libraryFolder;
            using (new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                DataContext.Current = new DataContext(Part015.DatabaseHost.ConnectionString);
                libraryFolder = Part010.AssetFolderTests.AddFolder(null, library);
                var wines = Part010.AssetFolderTests.AddFolder(libraryFolder.PrimaryKeyId, "Wines");
                var red = FolderElementEntity.Create((int)wines.PrimaryKeyId.Value, "red", new MemoryStream(jpeg), Guid.Empty);
                string file = Path.Combine(_work, "root", "App_Data", "blobs", red.BlobUid.Value.ToString("N"), "red.jpg");
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllBytes(file, jpeg);
            }
            var image = _client.GetAsync(library + "/Wines/red.jpg").Result;
            Assert.Equal("image/jpeg", image.Content.Headers.ContentType.MediaType);
            Assert.Equal(jpeg, image.Content.ReadAsByteArrayAsync().Result);
            Assert.Empty(_client.GetAsync(library + "/Wines/white.jpg").Result.Content.ReadAsByteArrayAsync().Result);
            // The asset library keeps one root folder (the importer of part 006 takes the only one).
            using (new Part010.CommerceDatabaseHost("ReadWrite"))
            {
                DataContext.Current = new DataContext(Part015.DatabaseHost.ConnectionString);
                FolderEntity.DeleteRecursive(libraryFolder);
            }

            // Visitors save their addresses at once, on one database; each write goes through.
            var saves = Enumerable.Range(0, 12).Select(i => System.Threading.Tasks.Task.Run(() =>
            {
                using (var visitor = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = _client.BaseAddress })
                {
                    visitor.GetStringAsync("basket/").Wait();
                    return visitor.PostAsync("Services/CheckoutService.svc/GetShippingOptionsForAddress", new StringContent("{\"address\":{\"Title\":\"Home\","
                        + "\"FirstName\":\"Ann\",\"LastName\":\"Lee\",\"Email\":\"ann@example.com\",\"PhoneNumber\":\"555\",\"CountryCode\":\"USA\","
                        + "\"PostalCode\":\"10001\",\"Line1\":\"" + i + " Main St\",\"Town\":\"New York\"}}", System.Text.Encoding.UTF8, "application/json")).Result
                        .Content.ReadAsStringAsync().Result;
                }
            })).ToArray();
            Assert.All(saves, save => Assert.Contains("\"IsSuccess\":true", save.Result));

            // The member logs in on the way to the settings page, saves a change, which is shown again, and an empty
            // last name is refused with its validator's text. The member's own reviews are read by the member's e-mail
            // address; the company order list's call is read with the page it asks for (no page size is refused).
            var logInPage = _client.GetAsync("my-page/my-settings/").Result;
            var logIn = BackOfficeSiteTests.HiddenFields(logInPage.Content.ReadAsStringAsync().Result);
            logIn.Add(new KeyValuePair<string, string>("LoginControl$UserName", "member"));
            logIn.Add(new KeyValuePair<string, string>("LoginControl$Password", "wine"));
            logIn.Add(new KeyValuePair<string, string>("LoginControl$LoginButton", "Log In"));
            string settings = _client.PostAsync(logInPage.RequestMessage.RequestUri, new FormUrlEncodedContent(logIn)).Result.Content.ReadAsStringAsync().Result;
            Func<string, string, string> save = (page, lastName) =>
            {
                const string unit = "ctl00$MainContent$AccountDetailsControl$";
                var fields = BackOfficeSiteTests.HiddenFields(page);
                fields.Add(new KeyValuePair<string, string>(unit + "TitleDropDownList", "Ms"));
                fields.Add(new KeyValuePair<string, string>(unit + "FirstNameText", "Ann"));
                fields.Add(new KeyValuePair<string, string>(unit + "LastNameText", lastName));
                fields.Add(new KeyValuePair<string, string>(unit + "EmailText", "ann@example.com"));
                fields.Add(new KeyValuePair<string, string>("ctl00$MainContent$SaveSettings", "Save"));
                return _client.PostAsync("my-page/my-settings/", new FormUrlEncodedContent(fields)).Result.Content.ReadAsStringAsync().Result;
            };
            save(settings, "Lee");
            settings = _client.GetStringAsync("my-page/my-settings/").Result;
            Assert.Contains("value=\"Lee\"", settings);
            Assert.Contains("value=\"ann@example.com\"", settings);
            Assert.Matches("_RequiredLastName\" style=\"color:Red;\">Required\\.<", save(settings, ""));
            settings = _client.GetStringAsync("my-page/my-settings/").Result;
            Assert.Contains("value=\"Lee\"", settings);
            // A post from another site's form carries the member's cookies but not the page's view state, which holds the
            // form's token: nothing is saved.
            save(Regex.Replace(settings, "<input[^>]*name=\"__VIEWSTATE\"[^>]*>", ""), "Forged");
            Assert.Contains("value=\"Lee\"", _client.GetStringAsync("my-page/my-settings/").Result);
            Assert.Contains("\"IsSuccess\":true", Post("RecentReviewsService.svc/GetMyProfileReviews", "{\"viewAllMode\":false,\"languageCode\":\"en\"}"));
            Assert.Contains("\"TotalCount\":", Post("CompanyOrderService.svc/GetCompanyOrders", "{\"startingRecord\":0,\"recordsToRetrieve\":5}"));
        }

        /// <summary>Posts the JSON body to the service operation (Services/Service.svc/Operation), as the pages' scripts do.</summary>
        private string Post(string operation, string json)
        {
            return _client.PostAsync("Services/" + operation, new StringContent(json, System.Text.Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            _client.Dispose();
            if (!_server.HasExited)
                _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_work, true);
        }
    }
}
