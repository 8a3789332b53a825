using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Commerce.Tests.Part012;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Manager;
using Mediachase.ConsoleManager.Apps.Catalog;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The back office's catalog jobs from the first code past the catalog's licence check: the catalog context
	/// (which checks the licence on every read) is answered by the test with the rows its reads return, so the
	/// entry graph and the entry autocomplete are built as they are from those rows.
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
				return new ReturnMessage(_answers[call.MethodName](call.Args), null, 0, call.LogicalCallContext, call);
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

		[Fact]
		public void Entry_autocomplete_finds_names_containing_the_prefix_up_to_the_count_as_name_and_id()
		{
			var catalog = new Catalog(new Dictionary<string, Func<object[], object>>
			{
				{ "GetCatalogEntriesDto", args =>
					{
						var dto = new CatalogEntryDto();
						Entry(dto, 1, "Red|shirt", "Variation");
						Entry(dto, 2, "Red cap", "Variation");
						Entry(dto, 3, "Red scarf", "Variation");
						return dto;
					} }
			});
			IServiceLocator host = ServiceLocator.Current;
			ServiceLocator.SetLocator(new OverridingLocator(host, new Dictionary<Type, object> { { typeof(ICatalogSystem), catalog.System } }));
			try
			{
				Assert.Equal(new[] { "Red-shirt|1", "Red cap|2" }, new EntrySearchService().GetVariationList("Red", 2));
				// No count gives up to ten.
				Assert.Equal(3, new EntrySearchService().GetEntryList("Red", 0).Length);
				Assert.Equal(new[] { "GetCatalogEntriesDto(%Red%,Variation)", "GetCatalogEntriesDto(%Red%,)" }, catalog.Calls);
			}
			finally
			{
				ServiceLocator.SetLocator(host);
			}
		}
	}
}
