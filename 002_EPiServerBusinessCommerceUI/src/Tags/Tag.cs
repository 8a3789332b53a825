using System;

namespace EPiServer.Business.Commerce.Tags
{
    /// <summary>
    /// A tag, such as a popular search phrase, with the number of items or hits counted under it.
    /// </summary>
    public class Tag
    {
        public Tag()
        {
        }

        public Tag(string name)
            : this(name, 0)
        {
        }

        public Tag(string name, int tagItemsCount)
        {
            Name = name;
            TagItemsCount = tagItemsCount;
        }

        /// <summary>
        /// Gets or sets the identity of the tag; empty until the tag is first saved.
        /// </summary>
        public Guid Id { get; set; }

        public string Name { get; set; }

        public int TagItemsCount { get; set; }
    }
}
