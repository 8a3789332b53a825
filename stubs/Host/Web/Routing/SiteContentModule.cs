// Stands in for the CMS host framework: the site's content, loaded from a content file, and the routing that sends a
// page's URL to the template of its page type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Xml.Linq;
using EPiServer.Core;
using EPiServer.Security;

namespace EPiServer.Web.Routing
{
    /// <summary>
    /// At the first request, loads ~/App_Data/Content.xml into the content tree: its page types (a name, the class
    /// and the template that shows it, as the host's page type settings hold them) and its pages, nested as in the
    /// tree, with their properties (a property with a page="URL" attribute links to the page of that URL); the page
    /// marked start="true" becomes the site's start page; the page providers that web.config names are then mounted at
    /// their pages. A request for a page's URL (its URL segments below the start
    /// page, "/" for the start page) is then served by the template of its page type, with the page's id in the query.
    /// Each request runs in the culture of its content language (the site's language unless the request sets one).
    /// </summary>
    public class SiteContentModule : IHttpModule
    {
        private static readonly object Sync = new object();
        private static Dictionary<Type, string> _templates;

        public void Init(HttpApplication application)
        {
            application.BeginRequest += (sender, e) => Route(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        private static void Route(HttpContext context)
        {
            EnsureLoaded(context.Server.MapPath("~/App_Data/Content.xml"), new Uri(context.Request.Url.GetLeftPart(UriPartial.Authority) + "/"));
            System.Threading.Thread.CurrentThread.CurrentCulture = EPiServer.Globalization.ContentLanguage.PreferredCulture;
            // The URL as asked for: the web server may already have mapped "/" to a default document of the root.
            var path = VirtualPathUtility.ToAppRelative(context.Request.RawUrl.Split('?')[0]).Substring(1).Trim('/');
            if (Path.HasExtension(path) || ContentReference.IsNullOrEmpty(ContentReference.StartPage))
            {
                return;
            }

            IContent page = DataFactory.Instance.GetPage(ContentReference.StartPage);
            foreach (var segment in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                page = page == null ? null : DataFactory.Instance.GetBySegment(page.ContentLink, segment, null);
            }

            string template;
            // A page type of the content file without a template has no page to show.
            if (page != null && _templates.TryGetValue(page.GetType(), out template) && template != null)
            {
                var query = context.Request.QueryString.Count == 0 ? string.Empty : "&" + context.Request.QueryString;
                context.RewritePath(template, string.Empty, "id=" + page.ContentLink.ID + query);
            }
        }

        private static void EnsureLoaded(string file, Uri siteUrl)
        {
            lock (Sync)
            {
                if (_templates != null)
                {
                    return;
                }
                var templates = new Dictionary<Type, string>();
                if (!File.Exists(file))
                {
                    _templates = templates;
                    return;
                }

                var document = XDocument.Load(file);
                var types = new Dictionary<string, Type>();
                foreach (var pageType in document.Root.Elements("pageType"))
                {
                    var type = Type.GetType((string)pageType.Attribute("type"), true);
                    types[(string)pageType.Attribute("name")] = type;
                    templates[type] = (string)pageType.Attribute("template");
                }
                var links = new List<Action<Dictionary<string, PageReference>>>();
                var pages = new Dictionary<string, PageReference>();
                foreach (var page in document.Root.Elements("page"))
                {
                    Save(page, ContentReference.RootPage, types, "/", links, pages, siteUrl);
                }
                // A property that links to a page names the page's URL; it is set once every page has its id.
                links.ForEach(link => link(pages));
                // The page providers of web.config: "PageProviders:{name}" names a provider's class (assembly-qualified),
                // "PageProviders:{name}:entryPoint" the URL of the page of this file whose children it serves.
                var settings = System.Configuration.ConfigurationManager.AppSettings;
                foreach (var key in settings.AllKeys.Where(k => k.StartsWith("PageProviders:", StringComparison.Ordinal) && k.LastIndexOf(':') == "PageProviders".Length))
                {
                    var provider = (PageProviderBase)Activator.CreateInstance(Type.GetType(settings[key], true));
                    provider.Name = key.Substring("PageProviders:".Length);
                    provider.EntryPoint = pages[settings[key + ":entryPoint"]];
                    DataFactory.Instance.ProviderMap.AddProvider(new PageProviderWrapper(provider));
                }
                _templates = templates;
            }
        }

        private static void Save(XElement element, ContentReference parent, Dictionary<string, Type> types, string parentUrl,
            List<Action<Dictionary<string, PageReference>>> links, Dictionary<string, PageReference> pages, Uri siteUrl)
        {
            var page = (PageData)Activator.CreateInstance(types[(string)element.Attribute("type")]);
            page.Name = (string)element.Attribute("name");
            // A page is in the site's first enabled language, as a new page of the host is.
            page.LanguageBranch = new EPiServer.DataAbstraction.LanguageBranchRepository().ListEnabled().FirstOrDefault()?.LanguageID;
            page.URLSegment = (string)element.Attribute("segment");
            // A page's URL: "/" for the start page, its URL segments below the start page for the pages under it.
            var start = (bool?)element.Attribute("start") == true;
            page.LinkURL = start ? "/" : parentUrl + page.URLSegment + "/";
            page.ParentLink = new PageReference(parent);
            foreach (var property in element.Elements("property"))
            {
                // A property of another type than text (an XHTML string) is made from its text.
                var name = (string)property.Attribute("name");
                var url = (string)property.Attribute("page");
                if (url != null)
                {
                    links.Add(saved =>
                    {
                        page[name] = saved[url];
                        DataFactory.Instance.Save(page, DataAccess.SaveAction.Publish, AccessLevel.NoAccess);
                    });
                    continue;
                }
                var typed = page.GetType().GetProperty(name);
                page[name] = typed == null || typed.PropertyType == typeof(string) ? property.Value : Activator.CreateInstance(typed.PropertyType, property.Value);
            }
            var link = DataFactory.Instance.Save(page, DataAccess.SaveAction.Publish, AccessLevel.NoAccess);
            pages[page.LinkURL] = new PageReference(link);
            if (start)
            {
                // The site's URL, which absolute links are made from, is the address of the first request.
                SiteDefinition.Current = new SiteDefinition { Name = page.Name, StartPage = link, SiteUrl = siteUrl };
            }
            foreach (var child in element.Elements("page"))
            {
                Save(child, link, types, page.LinkURL, links, pages, siteUrl);
            }
        }
    }
}
