using System;
using Mediachase.BusinessFoundation.Core;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Xunit;

namespace Commerce.Tests.Part008
{
    // The edits themselves save the meta model (a database job); these are the checks that run
    // before anything is saved.
    public class MetaViewWrapperTests
    {
        [Fact]
        public void UpdateFilterIgnoresUnknownFiltersAndRejectsAnotherFilterType()
        {
            var stored = FilterElement.EqualElement("Name", "a");
            var filters = new FilterElementCollection();
            filters.Add(stored);

            MetaViewWrapper.UpdateFilter(filters, Guid.NewGuid(), FilterElement.EqualElement("Name", "b"));
            Assert.Equal("a", stored.Value);

            var other = new FilterElement("Name", FilterElementType.NotEqual, "b");
            Assert.Throws<Exception>(() => MetaViewWrapper.UpdateFilter(filters, stored.Uid, other));
        }

        [Fact]
        public void GroupsAreFoundByExactNameAndUnknownNamesAreLeftAlone()
        {
            var groups = new GroupElementCollection();
            var first = new GroupElement("ByStatus", "Status");
            groups.Add(first);
            groups.Add(new GroupElement("ByStatus", "State"));

            Assert.Same(first, MetaViewWrapper.GetGroupElementByName(groups, "ByStatus"));
            Assert.Null(MetaViewWrapper.GetGroupElementByName(groups, "bystatus"));

            MetaViewWrapper.DeleteGroup(groups, "Missing");
            MetaViewWrapper.UpdateGroup(groups, new GroupElement("Missing", "Owner"));
            Assert.Equal(2, groups.Count);
        }
    }
}
