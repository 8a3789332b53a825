// Stands in for the CMS host framework: finds the pages whose text holds the words of a query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using EPiServer.Core;
using EPiServer.Core.Html;
using EPiServer.DataAnnotations;
using EPiServer.Search;

namespace EPiServer.Web.WebControls
{
    /// <summary>
    /// Searches the pages below <see cref="PageLink"/> (its descendants) for the words of
    /// <see cref="SearchQuery"/>: a page is found when each word is in its name or in one of its
    /// searchable text properties. Pages that say they are not searchable, and the children of pages
    /// that do not allow it, are left out. Files are not indexed, so <see cref="SearchLocations"/> adds
    /// nothing.
    /// </summary>
    public class SearchDataSource
    {
        public string SearchQuery { get; set; }

        public string SearchLocations { get; set; }

        public PageReference PageLink { get; set; }

        /// <summary>Comma-separated language branches to search; empty for all.</summary>
        public string LanguageBranches { get; set; }

        /// <summary>Gets the pages found, as a <see cref="PageDataCollection"/>; throws when no query is set.</summary>
        public IEnumerable Select(DataSourceSelectArguments arguments)
        {
            if (string.IsNullOrWhiteSpace(SearchQuery))
            {
                throw new InvalidOperationException("A search query must be set.");
            }
            var words = SearchQuery.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var languages = (LanguageBranches ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()).ToList();
            var result = new PageDataCollection();
            var pending = new Queue<PageData>(DataFactory.Instance.GetChildren(PageReference.IsNullOrEmpty(PageLink) ? PageReference.RootPage : PageLink));
            while (pending.Count > 0)
            {
                var page = pending.Dequeue();
                var searchable = page as ISearchable;
                if (searchable == null || searchable.AllowReIndexChildren)
                {
                    DataFactory.Instance.GetChildren(page.PageLink).ForEach(pending.Enqueue);
                }
                if (page.IsDeleted || (searchable != null && !searchable.IsSearchable)
                    || (languages.Count > 0 && page.LanguageBranch != null && !languages.Contains(page.LanguageBranch, StringComparer.OrdinalIgnoreCase)))
                {
                    continue;
                }
                var text = page.Name + " " + string.Join(" ", page.Property.Where(p => IsSearchable(page, p)).Select(p => TextIndexer.StripHtml(p.ToString(), 0)));
                if (words.All(w => text.IndexOf(w, StringComparison.CurrentCultureIgnoreCase) >= 0))
                {
                    result.Add(page);
                }
            }
            return result;
        }

        private static bool IsSearchable(PageData page, PropertyData property)
        {
            var attribute = page.GetType().GetProperties().FirstOrDefault(p => p.Name == property.Name)?.GetCustomAttribute<SearchableAttribute>();
            return (attribute == null || attribute.IsSearchable)
                && (property.PropertyValueType == typeof(string) || property.PropertyValueType == typeof(XhtmlString));
        }
    }
}
