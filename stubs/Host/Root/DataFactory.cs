// Stands in for the CMS host framework: the content tree, kept in this process's memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Framework.Cache;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Web;

namespace EPiServer
{
    /// <summary>
    /// Loads and saves content in one in-memory tree shared by every instance. The tree starts with the
    /// root page, the waste basket and the global assets folder. Items are stored as writable clones of
    /// what is saved, so a saved object can be changed without changing the stored item. Only the latest
    /// version of an item is kept, in one language. Links with a provider name are read from the content provider
    /// mounted under that name in <see cref="ProviderMap"/>, and the children of a provider's entry point from it.
    /// </summary>
    [ServiceConfiguration(ServiceType = typeof(IContentLoader), Lifecycle = ServiceInstanceScope.Singleton)]
    [ServiceConfiguration(ServiceType = typeof(IContentRepository), Lifecycle = ServiceInstanceScope.Singleton)]
    [ServiceConfiguration(ServiceType = typeof(DataFactory), Lifecycle = ServiceInstanceScope.Singleton)]
    public class DataFactory : IContentRepository
    {
        private static readonly object Sync = new object();
        private static readonly Dictionary<int, IContent> Store = new Dictionary<int, IContent>();
        private static int _lastId;

        internal static readonly ContentReference GlobalAssetsRootLink;

        static DataFactory()
        {
            Add(new PageData { Name = "Root" }, ContentReference.RootPage, ContentReference.EmptyReference);
            Add(new PageData { Name = "Recycle Bin" }, ContentReference.WasteBasket, ContentReference.RootPage);
            GlobalAssetsRootLink = new ContentReference(++_lastId);
            Add(new ContentFolder { Name = "For All Sites" }, GlobalAssetsRootLink, ContentReference.RootPage);
        }

        private static void Add(IContent content, ContentReference link, ContentReference parent)
        {
            content.ContentLink = link;
            content.ParentLink = parent;
            content.ContentGuid = Guid.NewGuid();
            Store[link.ID] = content;
            _lastId = Math.Max(_lastId, link.ID);
        }

        public static DataFactory Instance { get; } = new DataFactory();

        public DataFactory() : this(new ContentProviderMap())
        {
        }

        /// <summary>Creates the loader over the store and the providers of the map (the container hands on the program's map).</summary>
        public DataFactory(ContentProviderMap providerMap)
        {
            ProviderMap = providerMap;
        }

        public ContentProviderMap ProviderMap { get; }

        public ContentProvider GetProvider(string providerName) => ProviderMap.GetProvider(providerName);

        public PageData GetPage(PageReference pageLink) => Get<PageData>(pageLink);

        public PageDataCollection GetChildren(PageReference pageLink) => new PageDataCollection(GetChildren<PageData>(pageLink));

        public T Get<T>(ContentReference contentLink) where T : IContentData
        {
            var content = Load(contentLink) ?? throw new ContentNotFoundException(contentLink);
            if (!(content is T))
            {
                throw new InvalidCastException($"Content {contentLink} is a {content.GetType().Name}, not a {typeof(T).Name}.");
            }
            return (T)content;
        }

        /// <summary>Content is kept in one language, so every selector gets the same item.</summary>
        public T Get<T>(ContentReference contentLink, LanguageSelector selector) where T : IContentData => Get<T>(contentLink);

        public bool TryGet<T>(Guid contentGuid, out T content) where T : IContentData
        {
            lock (Sync)
            {
                var found = Store.Values.FirstOrDefault(c => c.ContentGuid == contentGuid);
                content = found is T typed ? typed : default(T);
                return found is T;
            }
        }

        public IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContentData
        {
            if (contentLink != null && contentLink.IsExternalProvider)
            {
                return (GetProvider(contentLink.ProviderName)?.LoadChildren(contentLink) ?? Enumerable.Empty<IContent>()).OfType<T>().ToList();
            }
            // The children of the page a provider is mounted at come from the provider.
            var mounted = ProviderMap.GetProviderAtEntryPoint(contentLink);
            if (mounted != null)
            {
                return mounted.LoadChildren(contentLink).OfType<T>().ToList();
            }
            lock (Sync)
            {
                return Store.Values.Where(c => c.ParentLink != null && c.ParentLink.CompareToIgnoreWorkID(contentLink))
                    .OrderBy(c => c.ContentLink.ID).OfType<T>().ToList();
            }
        }

        /// <summary>Content is kept in one language, so every language gets the same children.</summary>
        public IEnumerable<T> GetChildren<T>(ContentReference contentLink, CultureInfo language) where T : IContentData => GetChildren<T>(contentLink);

        /// <summary>The ancestors of the item, its parent first and the root last.</summary>
        public IEnumerable<IContent> GetAncestors(ContentReference contentLink)
        {
            var result = new List<IContent>();
            var current = Find(contentLink);
            while (current != null && !ContentReference.IsNullOrEmpty(current.ParentLink))
            {
                current = Find(current.ParentLink);
                if (current == null || result.Contains(current))
                {
                    break;
                }
                result.Add(current);
            }
            return result;
        }

        /// <summary>The items that exist among the links, in the order given.</summary>
        public IEnumerable<IContent> GetItems(IEnumerable<ContentReference> contentLinks, LoaderOptions settings) =>
            contentLinks.Select(Load).Where(c => c != null).ToList();

        /// <summary>Content is kept in one language, so every language gets the same items.</summary>
        public IEnumerable<IContent> GetItems(IEnumerable<ContentReference> contentLinks, CultureInfo language) => GetItems(contentLinks, (LoaderOptions)null);

        /// <summary>The child of the parent whose URL segment is the one given; null when there is none.</summary>
        public IContent GetBySegment(ContentReference parentLink, string urlSegment, CultureInfo culture)
        {
            if (ContentReference.IsNullOrEmpty(parentLink))
            {
                return null;
            }
            return GetChildren<IContent>(parentLink).FirstOrDefault(c => string.Equals(SegmentOf(c), urlSegment, StringComparison.OrdinalIgnoreCase));
        }

        public T GetDefault<T>(ContentReference parentLink) where T : IContentData
        {
            var content = Activator.CreateInstance<T>();
            if (content is IContent item)
            {
                item.ParentLink = parentLink;
                item.ContentGuid = Guid.NewGuid();
                item.ContentTypeID = ContentTypeRepository.Load(typeof(T))?.ID ?? 0;
            }
            if (content is PageData page)
            {
                page.LanguageBranch = new LanguageBranchRepository().ListEnabled().FirstOrDefault()?.LanguageID;
            }
            return content;
        }

        /// <summary>
        /// Stores the item, giving new items the next id. Unless <paramref name="access"/> is
        /// <see cref="AccessLevel.NoAccess"/>, the current principal must hold it on the item (on the
        /// parent for a new item).
        /// </summary>
        public ContentReference Save(IContent content, SaveAction action, AccessLevel access)
        {
            if (content == null)
            {
                throw new ArgumentNullException(nameof(content));
            }
            lock (Sync)
            {
                var isNew = ContentReference.IsNullOrEmpty(content.ContentLink);
                CheckAccess(isNew ? content.ParentLink : content.ContentLink, access);
                if (isNew)
                {
                    if (content.ContentGuid == Guid.Empty)
                    {
                        content.ContentGuid = Guid.NewGuid();
                    }
                    content.ContentLink = new ContentReference(++_lastId);
                }
                else if (!Store.ContainsKey(content.ContentLink.ID))
                {
                    throw new ContentNotFoundException(content.ContentLink);
                }
                var now = DateTime.Now;
                if (content is MediaData media && media.Created == default(DateTime))
                {
                    media.Created = now;
                }
                if (content is PageData page)
                {
                    page.ChangedBy = PrincipalInfo.Current.Name;
                    if (page.Created == default(DateTime))
                    {
                        page.Created = now;
                    }
                    page.Changed = now;
                    page.Status = VersionStatus.Published;
                    if (string.IsNullOrEmpty(page.URLSegment))
                    {
                        page.URLSegment = UrlSegmentGenerator.CreateSegment(page.Name);
                    }
                }
                var stored = (content as ContentData)?.CreateWritableClone() as IContent ?? content;
                Store[content.ContentLink.ID] = stored;
            }
            ClearCache(content.ContentLink);
            return content.ContentLink.ToReferenceWithoutVersion();
        }

        /// <summary>
        /// Deletes the item and its descendants; unless <paramref name="forceDelete"/> is set, items
        /// outside the waste basket are moved to it instead.
        /// </summary>
        public void Delete(ContentReference contentLink, bool forceDelete, AccessLevel access)
        {
            lock (Sync)
            {
                var content = Find(contentLink) ?? throw new ContentNotFoundException(contentLink);
                CheckAccess(contentLink, access);
                if (!forceDelete && !content.IsDeleted)
                {
                    content.ParentLink = ContentReference.WasteBasket;
                    content.IsDeleted = true;
                }
                else
                {
                    var remove = new List<int> { contentLink.ID };
                    for (var i = 0; i < remove.Count; i++)
                    {
                        var id = remove[i];
                        remove.AddRange(Store.Values.Where(c => c.ParentLink != null && c.ParentLink.ID == id && !c.ParentLink.IsExternalProvider).Select(c => c.ContentLink.ID));
                    }
                    remove.ForEach(id => Store.Remove(id));
                }
            }
            ClearCache(contentLink);
        }

        /// <summary>The item of the link, from its provider or from the store; null when there is none.</summary>
        private IContent Load(ContentReference contentLink) =>
            contentLink != null && contentLink.IsExternalProvider ? GetProvider(contentLink.ProviderName)?.LoadContent(contentLink) : Find(contentLink);

        private static IContent Find(ContentReference contentLink)
        {
            if (ContentReference.IsNullOrEmpty(contentLink) || contentLink.IsExternalProvider)
            {
                return null;
            }
            lock (Sync)
            {
                return Store.TryGetValue(contentLink.ID, out var content) ? content : null;
            }
        }

        private static string SegmentOf(IContent content) =>
            (content as PageData)?.URLSegment ?? UrlSegmentGenerator.CreateSegment(content.Name);

        private static void CheckAccess(ContentReference contentLink, AccessLevel access)
        {
            if (access == AccessLevel.NoAccess)
            {
                return;
            }
            var acl = (Find(contentLink) as PageData)?.GetSecurityDescriptor() ?? new AccessControlList();
            if (!acl.HasAccess(PrincipalInfo.CurrentPrincipal, access))
            {
                throw new UnauthorizedAccessException($"Access {access} to content {contentLink} is denied to '{PrincipalInfo.Current.Name}'.");
            }
        }

        /// <summary>Removes what the cache holds about the item, when a cache is running.</summary>
        private static void ClearCache(ContentReference contentLink)
        {
            IObjectInstanceCache cache;
            try
            {
                ServiceLocator.Current.TryGetExistingInstance(out cache);
            }
            catch (InvalidOperationException)
            {
                return;
            }
            cache?.Remove(DataFactoryCache.PageCommonCacheKey(contentLink));
        }

        /// <summary>The page in each language it is kept in: content is kept in one language, so the page itself.</summary>
        public PageDataCollection GetLanguageBranches(PageReference pageLink) => new PageDataCollection(new[] { GetPage(pageLink) });
    }
}
