using System;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;
using Xunit;

namespace Commerce.Tests.Part009
{
    public class FilterTests
    {
        [Fact]
        public void TransformedFiltersRenderAsSqlConditions()
        {
            // Sources that are no field of the class pass through as column names.
            var transformer = new FilterElementTransformer(new MetaClass("Order", "Order"), new FilterElement[]
            {
                new OrBlockFilterElement(
                    FilterElement.EqualElement("Status", "New"),
                    FilterElement.IsNullElement("Status")),
                new IntervalFilterElement("Total", 10, 20),
                new FilterElement("Name", FilterElementType.Contains, "50%")
            });

            transformer.Transform();

            Assert.Equal(3, transformer.RowFilters.Count);
            Assert.IsType<OrBlockFilterElement>(transformer.RowFilters[0]);
            Assert.Equal("([Status] = N'New' OR [Status] IS NULL)", SelectCommandBuilder.GetFilterElementString(transformer.RowFilters[0]));
            Assert.Equal("([Total] BETWEEN 10 AND 20)", SelectCommandBuilder.GetFilterElementString(transformer.RowFilters[1]));
            Assert.Equal("[Name] LIKE N'%50[%]%'", SelectCommandBuilder.GetFilterElementString(transformer.RowFilters[2]));
        }

        [Fact]
        public void TransformKeepsEmptyAndRejectsNull()
        {
            var transformer = new FilterElementTransformer(new MetaClass("Order", "Order"), new FilterElement[] { FilterElement.Empty });
            transformer.Transform();
            transformer.Transform();

            Assert.Single(transformer.RowFilters);
            Assert.Same(FilterElement.Empty, transformer.RowFilters[0]);

            transformer.MetaClassFilters.Add(null);
            Assert.Throws<ArgumentNullException>(() => transformer.Transform());
        }

        [Fact]
        public void InListsAndSubqueriesAndEmptyLists()
        {
            Assert.Equal("[Id] IN (1, 2)", SelectCommandBuilder.GetFilterElementString(new FilterElement("Id", FilterElementType.In, new[] { 1, 2 })));
            Assert.Equal("[Id] IN (SELECT 1)", SelectCommandBuilder.GetFilterElementString(new FilterElement("Id", FilterElementType.In, "SELECT 1")));
            Assert.Equal("(1 = 0)", SelectCommandBuilder.GetFilterElementString(new FilterElement("Id", FilterElementType.In, new int[0])));
            Assert.Equal("[Name] = N'O''Brien'", SelectCommandBuilder.GetFilterElementString(FilterElement.EqualElement("Name", "O'Brien")));
        }

        [Fact]
        public void FiltersAreFoundAndRemovedByUidInNestedBlocks()
        {
            var inner = FilterElement.EqualElement("A", 1);
            var filters = new FilterElementCollection(new AndBlockFilterElement(inner, FilterElement.EqualElement("B", 2)));

            Assert.Same(inner, filters.Find(inner.Uid));
            Assert.Single(filters.GetListBySource("A"));
            Assert.False(filters.Remove(inner.Uid));
            Assert.True(filters.Remove(inner.Uid, true));
            Assert.Null(filters.Find(inner.Uid));
        }

        [Fact]
        public void FiltersRoundTripThroughXml()
        {
            var filters = new FilterElementCollection(new IntervalFilterElement("Total", 1, 5), FilterElement.EqualElement("Name", "x"));

            var copy = McXmlSerializer.GetObject<FilterElementCollection>(McXmlSerializer.GetString(filters));

            Assert.IsType<IntervalFilterElement>(copy[0]);
            Assert.Equal(5, ((IntervalFilterElement)copy[0]).EndOfInterval);
            Assert.Equal("x", copy[1].Value);
            Assert.Equal(filters[1].Uid, copy[1].Uid);
        }

        [Fact]
        public void WildcardsAndKeysParse()
        {
            Assert.True(WildcardUtil.PatternMatch("Due {DateTime:Today}", "*{*:*}*"));
            Assert.False(WildcardUtil.PatternMatch("Due today", "*{*:*}*"));

            PrimaryKeyId key;
            Assert.True(PrimaryKeyId.TryParse("42", out key));
            Assert.Equal(PrimaryKeyIdValueType.Integer, key.InnerType);
            Assert.True(PrimaryKeyId.TryParse("0f8fad5b-d9cb-469f-a165-70867728950e", out key));
            Assert.Equal(PrimaryKeyIdValueType.Guid, key.InnerType);
            Assert.False(PrimaryKeyId.TryParse("not a key", out key));
        }

        [Fact]
        public void CombinedSortingTakesTheLaterDirectionAndLeavesTheViewsSortingAlone()
        {
            var view = new SortingElementCollection { SortingElement.Ascending("Title"), SortingElement.Ascending("Quantity") };
            var combined = MetaView.CombineSorting(view, new SortingElementCollection { SortingElement.Descending("Quantity") });

            Assert.Equal(SortingElementType.Desc, combined[1].Type);
            Assert.Equal(SortingElementType.Asc, view[1].Type);
        }
    }
}
