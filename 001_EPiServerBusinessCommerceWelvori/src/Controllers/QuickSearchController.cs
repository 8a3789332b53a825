/*
 * Tracks search phrases as tags with hit counts and serves them ordered by popularity. Lookup and
 * counting go through injected delegates, which the parameterless constructor binds to the tag
 * factory's list and to IncreaseSearchPhrasesHit. Callers may also prepend a localized default
 * entry to a list for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Business.Commerce.Tags;
using EPiServer.Framework.Localization;
using EPiServer.ServiceLocation;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class QuickSearchController
    {
        private string _defaultItemText;
        private Func<TagCollection> _listAllSearchPhrases;
        private Action<TagCollection> _increaseSearchPhrasesHit;

        /// <summary>
        /// The popular search phrases are the tags that the tag factory keeps, each counting the
        /// searches made for it; the list starts with the localized default item.
        /// </summary>
        public QuickSearchController()
            : this(LocalizationService.GetString("/Welvoria/QuickSearch/DefaultItem"), TagFactory.Instance.ListTags, IncreaseSearchPhrasesHit)
        {
        }

        /// <summary>
        /// Counts one more search for each phrase, storing a phrase not searched for before.
        /// </summary>
        private static void IncreaseSearchPhrasesHit(TagCollection phrases)
        {
            TagCollection stored = TagFactory.Instance.ListTags();
            foreach (Tag phrase in phrases)
            {
                // Names are matched ignoring case, so searching "Shoes" after "shoes" increments
                // the same tag instead of creating a second one.
                Tag tag = stored.FirstOrDefault(t => string.Equals(t.Name, phrase.Name, StringComparison.OrdinalIgnoreCase)) ?? new Tag(phrase.Name);
                tag.TagItemsCount++;
                TagFactory.Instance.Update(tag);
            }
        }

        public QuickSearchController(string defaultItemText, Func<TagCollection> listPopularSearchPhrases, Action<TagCollection> increaseSearchPhrasesHit)
        {
            _defaultItemText = defaultItemText;
            _listAllSearchPhrases = listPopularSearchPhrases;
            _increaseSearchPhrasesHit = increaseSearchPhrasesHit;
        }

        public IEnumerable<Tag> GetPopularSearchPhrases()
        {
            return GetPopularSearchPhrases(int.MaxValue);
        }

        public IEnumerable<Tag> GetPopularSearchPhrases(int maxItem)
        {
            IOrderedEnumerable<Tag> allItems = _listAllSearchPhrases().OrderByDescending(tag => tag.TagItemsCount);
            // A zero or negative maxItem means no cap, so GetPopularSearchPhrases() with
            // int.MaxValue and GetPopularSearchPhrases(0) both return every phrase, highest count
            // first.
            return maxItem > 0 ? allItems.Take(maxItem) : allItems;
        }

        /// <summary>
        /// Changes and returns the list that was passed in, putting a tag built from the default
        /// text and 0 at index 0. A null list returns null.
        /// </summary>
        public IList<Tag> InsertDefaultItemAtFirst(IList<Tag> tags)
        {
            if (tags == null) return null;
            tags.Insert(0, new Tag(_defaultItemText, 0));
            return tags;
        }

        public void AddPopularSearchPhrase(string query)
        {
            if (string.IsNullOrEmpty(query)) throw new ArgumentNullException("query");

            // Trimming before the second check rejects whitespace-only queries such as "   ", and
            // stores the phrase without its surrounding spaces.
            query = query.Trim();

            if (string.IsNullOrEmpty(query)) throw new ArgumentNullException("query");
            _increaseSearchPhrasesHit(new TagCollection { new Tag(query) });
        }

        private static LocalizationService LocalizationService => ServiceLocator.Current.GetInstance<LocalizationService>();
    }
}
