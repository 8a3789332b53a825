using System;
using System.Linq;
using EPiServer.Data.Dynamic;

namespace EPiServer.Business.Commerce.Tags
{
    /// <summary>
    /// Keeps the tags in the dynamic data store, one item a tag under its <see cref="Tag.Id"/>.
    /// </summary>
    public class TagFactory
    {
        private static readonly TagFactory _instance = new TagFactory();

        public static TagFactory Instance
        {
            get { return _instance; }
        }

        private static DynamicDataStore Store
        {
            get { return DynamicDataStoreFactory.Instance.GetOrCreateStore(typeof(Tag)); }
        }

        /// <summary>
        /// Lists every stored tag.
        /// </summary>
        public TagCollection ListTags()
        {
            var tags = new TagCollection();
            foreach (var tag in Store.LoadAll<Tag>())
            {
                tags.Add(tag);
            }
            return tags;
        }

        /// <summary>
        /// Gets the tag with the given id, or null when there is none.
        /// </summary>
        public static Tag GetTag(Guid id)
        {
            return Store.Find<Tag>("Id", id).FirstOrDefault();
        }

        /// <summary>
        /// Stores the tag's name and count; a tag not stored yet is added.
        /// </summary>
        public void Update(Tag tag)
        {
            if (tag == null) throw new ArgumentNullException("tag");
            Store.Save(tag);
        }

        /// <summary>
        /// Deletes the tag with the given id.
        /// </summary>
        public void Delete(Guid id)
        {
            Store.Delete(id);
        }
    }
}
