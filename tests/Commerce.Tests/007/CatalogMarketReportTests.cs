using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Commerce.Tests.Part012;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.InventoryService;
using Mediachase.Commerce.Manager;
using Mediachase.Commerce.Manager.Apps.Catalog;
using Mediachase.Commerce.Manager.Apps.Catalog.Tabs;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Pricing;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.ConsoleManager.Apps.Catalog;
using Microsoft.Extensions.Options;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The entry graph's order and cycle rule, on a catalog system answered by the test with the rows its reads return;
	/// the entry markets tab, a currency edited in the running back office and the market list's commands, on the
	/// database stand-in.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CatalogMarketReportTests
	{
		/// <summary>The catalog system, each read answered from the test's rows by its name; the reads are noted.</summary>
		private class Catalog : RealProxy
		{
			private readonly Dictionary<string, Func<object[], object>> _answers;
			public readonly List<string> Calls = new List<string>();

			public Catalog(Dictionary<string, Func<object[], object>> answers) : base(typeof(ICatalogSystem))
			{
				_answers = answers;
			}

			public ICatalogSystem System => (ICatalogSystem)GetTransparentProxy();

			public override IMessage Invoke(IMessage msg)
			{
				var call = (IMethodCallMessage)msg;
				Calls.Add(call.MethodName + "(" + String.Join(",", call.Args.Where(a => !(a is CatalogEntryResponseGroup))) + ")");
				Func<object[], object> answer;
				return new ReturnMessage(_answers.TryGetValue(call.MethodName, out answer) ? answer(call.Args) : null, null, 0, call.LogicalCallContext, call);
			}
		}

		private static CatalogEntryDto.CatalogEntryRow Entry(CatalogEntryDto dto, int id, string name, string classType = "Product")
		{
			var row = dto.CatalogEntry.NewCatalogEntryRow();
			row.CatalogEntryId = id;
			row.Code = "C" + id;
			row.Name = name;
			row.ClassTypeId = classType;
			row.MetaClassId = 1;
			row.IsActive = true;
			row.StartDate = DateTime.UtcNow;
			row.EndDate = DateTime.UtcNow.AddYears(1);
			dto.CatalogEntry.AddCatalogEntryRow(row);
			return row;
		}

		[Fact]
		public void The_entry_graph_holds_each_association_in_its_order_and_stops_a_cycle_at_the_entry_already_loaded()
		{
			// A is cross-sold with B and C; B is cross-sold with A again.
			Func<int, CatalogEntryDto> entry = id =>
			{
				var dto = new CatalogEntryDto();
				Entry(dto, id, "Entry " + id);
				if (id != 3)
				{
					var association = dto.CatalogAssociation.NewCatalogAssociationRow();
					association.CatalogAssociationId = 10 + id;
					association.CatalogEntryId = id;
					association.AssociationName = "CrossSell";
					association.SortOrder = 0;
					dto.CatalogAssociation.AddCatalogAssociationRow(association);
				}
				return dto;
			};
			var links = new Dictionary<int, int[]> { { 1, new[] { 3, 2 } }, { 2, new[] { 1 } }, { 3, new int[0] } };
			var catalog = new Catalog(new Dictionary<string, Func<object[], object>>
			{
				{ "GetCatalogEntryDto", args => entry((int)args[0]) },
				{ "GetAssociatedCatalogEntriesDto", args =>
					{
						var dto = new CatalogEntryDto();
						foreach (int id in links[(int)args[0]])
							dto.Merge(entry(id));
						return dto;
					} },
				{ "GetCatalogAssociationDtoByEntryId", args =>
					{
						int id = (int)args[0];
						var dto = new CatalogAssociationDto();
						var type = dto.AssociationType.NewAssociationTypeRow();
						type.AssociationTypeId = "Optional";
						type.Description = "Optional extra";
						dto.AssociationType.AddAssociationTypeRow(type);
						if (id == 3)
							return dto;
						var association = dto.CatalogAssociation.NewCatalogAssociationRow();
						association.CatalogAssociationId = 10 + id;
						association.CatalogEntryId = id;
						association.AssociationName = "CrossSell";
						association.SortOrder = 0;
						dto.CatalogAssociation.AddCatalogAssociationRow(association);
						int order = 0;
						foreach (int linked in links[id])
						{
							var link = dto.CatalogEntryAssociation.NewCatalogEntryAssociationRow();
							link.CatalogAssociationId = 10 + id;
							link.CatalogEntryId = linked;
							link.SortOrder = ++order;
							link.AssociationTypeId = "Optional";
							dto.CatalogEntryAssociation.AddCatalogEntryAssociationRow(link);
						}
						return dto;
					} }
			});

			var service = new CatalogService(catalog.System, null, null);
			Entry a = service.GetCatalogEntry(1, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.Associations | CatalogEntryResponseGroup.ResponseGroup.Catalog));

			EntryAssociation[] crossSell = a.Associations.Single(x => x.Name == "CrossSell").EntryAssociations.Association;
			Assert.Equal(new[] { "C3|1|Optional extra", "C2|2|Optional extra" }, crossSell.Select(x => x.Entry.ID + "|" + x.SortOrder + "|" + x.AssociationDesc));
			Entry b = crossSell[1].Entry;
			Assert.Same(a, b.Associations.Single().EntryAssociations.Association.Single().Entry);
			Assert.Empty(crossSell[0].Entry.Associations);
			// Each entry's associations are read once; the way back to A does not read A's again.
			Assert.Equal(new[] { "GetCatalogAssociationDtoByEntryId(1)", "GetCatalogAssociationDtoByEntryId(3)", "GetCatalogAssociationDtoByEntryId(2)" },
				catalog.Calls.Where(c => c.StartsWith("GetCatalogAssociationDtoByEntryId")));

			// An id no entry has gives no entry.
			Assert.Null(new CatalogService(new Catalog(new Dictionary<string, Func<object[], object>> { { "GetCatalogEntryDto", args => new CatalogEntryDto() } }).System, null, null)
				.GetCatalogEntry(9, new CatalogEntryResponseGroup()));
		}

		/// <summary>A request of the catalog entry edit view, with its session.</summary>
		private static void Request()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "_a=Catalog&_v=Product-Edit"), new HttpResponse(new System.IO.StringWriter()));
			SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
				new HttpSessionStateContainer("catalog", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
		}

		/// <summary>The model of a saved entry (id 7) as the edit view makes it from the catalog.</summary>
		private static CatalogEntryModel Model(string code, Dictionary<string, MetaObject> metaObjects = null)
		{
			var dto = new CatalogEntryDto();
			var row = Entry(dto, 7, code, "Variation");
			row.Code = code;
			row.CatalogId = 1;
			dto.AcceptChanges();
			return new CatalogEntryModel(1, 0, dto, new CatalogRelationDto(), new CatalogAssociationDto(), new CatalogRelationDto(),
				new IPriceDetailValue[0], new List<InventoryRecord>(), new Currency("USD"), new List<string> { "en" }, metaObjects ?? new Dictionary<string, MetaObject>());
		}

		private static MarketId Market(IMarketService markets, bool enabled)
		{
			var id = new MarketId((enabled ? "E" : "D") + Guid.NewGuid().ToString("N").Substring(0, 7));
			var market = new MarketImpl(id) { MarketName = "Market " + id, MarketDescription = String.Empty, IsEnabled = enabled, DefaultCurrency = new Currency("USD"), DefaultLanguage = System.Globalization.CultureInfo.GetCultureInfo("en") };
			market.CurrenciesCollection.Add(new Currency("USD"));
			markets.CreateMarket(market);
			return id;
		}

		[Fact]
		public void An_entry_kept_out_of_a_disabled_market_stays_out_when_it_is_saved_with_disabled_markets_hidden()
		{
			using (var host = new CommerceDatabaseHost("ReadWrite"))
			{
				Request();
				try
				{
					new DefaultCatalogMetaDataModule(Options.Create(new CatalogOptions())).EnsureDefaultMetaData();
					var markets = host.Get<IMarketService>();
					MarketId enabled = Market(markets, true), disabled = Market(markets, false);
					new ExcludedCatalogEntryMarketsField().UpdateMarketsDictionary(CatalogContext.MetaDataContext);
					MetaField field = MetaField.Load(CatalogContext.MetaDataContext, ExcludedCatalogEntryMarketsField.FieldName);
					var metaObject = new MetaObject(MetaClass.Load(CatalogContext.MetaDataContext, "CatalogEntry"), 7);
					metaObject[ExcludedCatalogEntryMarketsField.FieldName] = field.Dictionary.Cast<MetaDictionaryItem>().Where(i => i.Value == disabled.Value).ToArray();
					var model = Model("E" + Guid.NewGuid().ToString("N").Substring(0, 8), new Dictionary<string, MetaObject> { { "en", metaObject } });

					var tab = new EntryMarketEditTab { Page = new Page() };
					foreach (var f in typeof(EntryMarketEditTab).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
						if (typeof(Control).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract)
							f.SetValue(tab, Activator.CreateInstance(f.FieldType));
					tab.LoadContext(model.CreateContextDictionary());
					var selector = (Mediachase.BusinessFoundation.ListToListSelector)typeof(EntryMarketEditTab).GetField("ltlSelector", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(tab);
					Assert.Null(selector.Items.FindByValue(disabled.Value));
					selector.Items.FindByValue(enabled.Value).Selected = true;
					tab.PreCommitChanges(model.CreateContextDictionary());

					Assert.Equal(new[] { enabled.Value, disabled.Value }.OrderBy(v => v),
						((MetaDictionaryItem[])metaObject[ExcludedCatalogEntryMarketsField.FieldName]).Select(i => i.Value).OrderBy(v => v));
				}
				finally
				{
					HttpContext.Current = null;
				}
			}
		}

		/// <summary>Posts the form of the page at the url back with the values, as its browser would.</summary>
		private static System.Net.Http.HttpResponseMessage PostBack(BackOfficeSiteTests site, string url, params string[] values)
		{
			var fields = System.Text.RegularExpressions.Regex.Matches(site.Client.GetAsync(url).Result.Content.ReadAsStringAsync().Result, "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\"")
				.Cast<System.Text.RegularExpressions.Match>().Select(m => new KeyValuePair<string, string>(m.Groups[1].Value, System.Net.WebUtility.HtmlDecode(m.Groups[2].Value))).ToList();
			for (int i = 0; i < values.Length; i += 2)
				fields.Add(new KeyValuePair<string, string>(values[i], values[i + 1]));
			return site.Client.PostAsync(url, new System.Net.Http.FormUrlEncodedContent(fields)).Result;
		}

		[Fact]
		public void A_currency_is_added_and_renamed_through_its_edit_view()
		{
			using (var site = new BackOfficeSiteTests())
			using (new CommerceDatabaseHost())
			{
				const string edit = "Apps/Shell/Pages/episerverdefault.aspx?_a=Catalog&_v=Currency-Edit";
				site.LogInAsAdministrator(edit);
				string code = "Z" + Guid.NewGuid().ToString("N").Substring(0, 2).ToUpperInvariant();
				var added = PostBack(site, edit, "View$CurrencyCode", " " + code.ToLowerInvariant(), "View$CurrencyName", "Quatloo", "View$EditSaveControl$SaveButton", "OK");
				Assert.Equal(System.Net.HttpStatusCode.Found, added.StatusCode);
				CurrencyDto.CurrencyRow row = CurrencyManager.GetCurrencyByCurrency(new Currency(code)).Currency.Single();
				Assert.Equal("Quatloo", row.Name);

				string saved = edit + "&CurrencyId=" + row.CurrencyId;
				Assert.Contains("value=\"Quatloo\"", site.Client.GetAsync(saved).Result.Content.ReadAsStringAsync().Result);
				Assert.Equal(System.Net.HttpStatusCode.Found, PostBack(site, saved, "View$CurrencyCode", code, "View$CurrencyName", "Quatloos", "View$EditSaveControl$SaveButton", "OK").StatusCode);
				Assert.Equal("Quatloos", CurrencyManager.GetCurrencyByCurrencyId(row.CurrencyId).Currency.Single().Name);
			}
		}

		[Fact]
		public void The_market_list_commands_are_enabled_when_permissions_are_not_checked()
		{
			using (new CommerceDatabaseHost())
			{
				Assert.False(Mediachase.Commerce.Security.SecurityContext.Current.IsPermissionCheckEnable);
				Assert.True(((Mediachase.BusinessFoundation.ICommandEnableHandler)Mediachase.BusinessFoundation.Data.AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Markets.CommandHandlers.MarketEnableHandler, Mediachase.Commerce.Manager")).IsEnable(null, null));
			}
		}
	}
}
