using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.ConsoleManager.Apps.Catalog;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The catalog-entry object graph that the back office builds from the catalog system's rows: entries
	/// A, B and C, where A's "CrossSell" association holds B and C and B's holds A again.
	/// </summary>
	public class CatalogServiceTests
	{
		/// <summary>A catalog system that answers the three lookups the graph makes from rows kept in memory.</summary>
		private class Catalog : RealProxy
		{
			private readonly string[] _codes = { "A", "B", "C" };
			private readonly Dictionary<int, int[]> _associated = new Dictionary<int, int[]> { { 1, new[] { 2, 3 } }, { 2, new[] { 1 } }, { 3, new int[0] } };
			public readonly List<string> Calls = new List<string>();

			public Catalog() : base(typeof(ICatalogSystem)) { }

			private CatalogEntryDto Entries(IEnumerable<int> ids)
			{
				var dto = new CatalogEntryDto();
				foreach (int id in ids)
				{
					var row = dto.CatalogEntry.NewCatalogEntryRow();
					row.CatalogEntryId = id;
					row.Code = _codes[id - 1];
					row.Name = "Entry " + row.Code;
					row.ClassTypeId = "Product";
					row.MetaClassId = 1;
					row.IsActive = true;
					row.StartDate = DateTime.UtcNow;
					row.EndDate = DateTime.UtcNow.AddYears(1);
					dto.CatalogEntry.AddCatalogEntryRow(row);
					var association = dto.CatalogAssociation.NewCatalogAssociationRow();
					association.CatalogAssociationId = id;
					association.CatalogEntryId = id;
					association.AssociationName = "CrossSell";
					association.SortOrder = 0;
					dto.CatalogAssociation.AddCatalogAssociationRow(association);
				}
				return dto;
			}

			private CatalogAssociationDto Associations(int id)
			{
				var dto = new CatalogAssociationDto();
				var type = dto.AssociationType.NewAssociationTypeRow();
				type.AssociationTypeId = "OPTIONAL";
				type.Description = "Optional";
				dto.AssociationType.AddAssociationTypeRow(type);
				var association = dto.CatalogAssociation.NewCatalogAssociationRow();
				association.CatalogAssociationId = id;
				association.CatalogEntryId = id;
				association.AssociationName = "CrossSell";
				association.SortOrder = 0;
				dto.CatalogAssociation.AddCatalogAssociationRow(association);
				int order = 0;
				foreach (int other in _associated[id])
				{
					var link = dto.CatalogEntryAssociation.NewCatalogEntryAssociationRow();
					link.CatalogAssociationId = id;
					link.CatalogEntryId = other;
					link.SortOrder = ++order;
					link.AssociationTypeId = "OPTIONAL";
					dto.CatalogEntryAssociation.AddCatalogEntryAssociationRow(link);
				}
				return dto;
			}

			public override IMessage Invoke(IMessage message)
			{
				var call = (IMethodCallMessage)message;
				Calls.Add(call.MethodName + "(" + call.InArgs[0] + ")");
				object result;
				switch (call.MethodName)
				{
					case "GetCatalogEntryDto": result = Entries(new[] { (int)call.InArgs[0] }); break;
					case "GetCatalogAssociationDtoByEntryId": result = Associations((int)call.InArgs[0]); break;
					case "GetAssociatedCatalogEntriesDto": result = Entries(_associated[(int)call.InArgs[0]]); break;
					default: throw new NotSupportedException(call.MethodName);
				}
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
		}

		private static Entry[] Associated(Entry entry)
		{
			return entry.Associations.Single().EntryAssociations.Association.Select(a => a.Entry).ToArray();
		}

		[Fact]
		public void The_full_graph_follows_associations_and_stops_at_the_cycle()
		{
			var catalog = new Catalog();
			var service = new CatalogService((ICatalogSystem)catalog.GetTransparentProxy(), null, null);

			Entry a = service.GetCatalogEntry(1, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.Associations | CatalogEntryResponseGroup.ResponseGroup.Catalog));

			Assert.Equal("A", a.ID);
			Entry[] fromA = Associated(a);
			Assert.Equal(new[] { "B", "C" }, fromA.Select(e => e.ID));
			Assert.Equal(new[] { 1, 2 }, a.Associations.Single().EntryAssociations.Association.Select(x => x.SortOrder));
			Assert.Equal("Optional", a.Associations.Single().EntryAssociations.Association[0].AssociationDesc);
			// B points back to A: the same A instance, whose associations are not loaded a second time.
			Assert.Same(a, Associated(fromA[0]).Single());
			Assert.Equal(1, catalog.Calls.Count(c => c == "GetCatalogAssociationDtoByEntryId(1)"));
		}

		[Fact]
		public void Without_the_catalog_group_only_the_top_entrys_associations_load()
		{
			var catalog = new Catalog();
			var service = new CatalogService((ICatalogSystem)catalog.GetTransparentProxy(), null, null);

			Entry a = service.GetCatalogEntry(1, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryInfo | CatalogEntryResponseGroup.ResponseGroup.Associations));

			Entry b = Associated(a)[0];
			Assert.Null(b.Associations.Single().EntryAssociations);
			Assert.Equal(new[] { "GetCatalogEntryDto(1)", "GetCatalogAssociationDtoByEntryId(1)", "GetAssociatedCatalogEntriesDto(1)" }, catalog.Calls);
		}
	}
}
