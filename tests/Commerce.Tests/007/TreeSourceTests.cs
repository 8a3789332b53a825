using System;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Commerce.Tests.Part010;
using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The markets tree's source page: asked for the markets (the posted tree type), it writes a JSON node for each
	/// market that opens its edit view, with the disabled markets' icon.
	/// </summary>
	[Collection("ServiceLocator")]
	public class TreeSourceTests
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic;

		[Fact]
		public void EachMarketIsANodeOpeningItsEditView()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			using (CommerceDatabaseHost host = new CommerceDatabaseHost("ReadWrite"))
			{
				IMarketService markets = host.Get<IMarketService>();
				MarketId id = new MarketId("T" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpperInvariant());
				markets.CreateMarket(new MarketImpl(id) { MarketName = "Tree market", MarketDescription = "", IsEnabled = false, DefaultLanguage = new System.Globalization.CultureInfo("en"), DefaultCurrency = new Currency("USD") });
				try
				{
					StringWriter output = new StringWriter();
					HttpRequest request = new HttpRequest("", "http://localhost/Apps/Markets/Tree/TreeSource.aspx", "");
					HttpContext.Current = new HttpContext(request, new HttpResponse(output));
					// The tree type as the tree posts it (System.Web reads a posted form only from a hosted request).
					FieldInfo form = typeof(HttpRequest).GetField("form", Members);
					System.Collections.Specialized.NameValueCollection posted = (System.Collections.Specialized.NameValueCollection)Activator.CreateInstance(form.FieldType, true);
					posted.Add("type", "markets");
					form.SetValue(request, posted);
					Apps_Markets_Tree_TreeSource page = new Apps_Markets_Tree_TreeSource { AppRelativeVirtualPath = "~/Apps/Markets/Tree/TreeSource.aspx" };
					typeof(Page).GetField("_context", Members).SetValue(page, HttpContext.Current);
					typeof(Page).GetField("_request", Members).SetValue(page, request);
					typeof(Page).GetField("_response", Members).SetValue(page, HttpContext.Current.Response);
					typeof(Apps_Markets_Tree_TreeSource).GetMethod("Page_Load", Members).Invoke(page, new object[] { page, EventArgs.Empty });

					var nodes = new System.Web.Script.Serialization.JavaScriptSerializer().Deserialize<System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>>>(output.ToString());
					var node = nodes.Find(n => (string)n["id"] == "Markets_" + id.Value);
					Assert.Equal(new object[] { id.Value, "Markets", "Market-Edit", "marketid=" + id.Value, true },
						new[] { node["text"], node["app"], node["viewid"], node["parameters"], node["leaf"] });
					Assert.EndsWith("/Apps/Markets/images/folder-disabled.gif", (string)node["icon"]);
				}
				finally
				{
					HttpContext.Current = null;
					markets.DeleteMarket(id);
				}
			}
		}
	}
}
