using System;
using System.Linq;
using EPiServer.Business.Commerce.Tags;
using Xunit;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// The tags the tag cloud window lists, renames, recounts and deletes, kept by the tag factory.
    /// </summary>
    public class TagCloudTests
    {
        [Fact]
        public void A_tag_is_listed_renamed_recounted_and_deleted_as_the_window_does_it()
        {
            var name = "wine " + Guid.NewGuid();
            TagFactory.Instance.Update(new Tag(name, 3));
            var listed = TagFactory.Instance.ListTags().Single(t => t.Name == name);
            Assert.NotEqual(Guid.Empty, listed.Id);
            Assert.Equal(3, listed.TagItemsCount);

            var tag = TagFactory.GetTag(listed.Id);
            tag.Name = name + " red";
            tag.TagItemsCount = 7;
            TagFactory.Instance.Update(tag);
            var changed = TagFactory.Instance.ListTags().Where(t => t.Id == listed.Id).ToList();
            Assert.Single(changed);
            Assert.Equal(name + " red", changed[0].Name);
            Assert.Equal(7, changed[0].TagItemsCount);

            TagFactory.Instance.Delete(listed.Id);
            Assert.Null(TagFactory.GetTag(listed.Id));
            Assert.DoesNotContain(TagFactory.Instance.ListTags(), t => t.Id == listed.Id);
        }
    }
}
