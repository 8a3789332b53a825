// Stands in for the CMS host framework: reads content from the content tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using EPiServer.Core;

namespace EPiServer
{
    public interface IContentLoader
    {
        T Get<T>(ContentReference contentLink) where T : IContentData;

        T Get<T>(ContentReference contentLink, LanguageSelector selector) where T : IContentData;

        /// <summary>Gets the content with the guid, when there is one of type <typeparamref name="T"/>.</summary>
        bool TryGet<T>(Guid contentGuid, out T content) where T : IContentData;

        IEnumerable<T> GetChildren<T>(ContentReference contentLink) where T : IContentData;

        IEnumerable<T> GetChildren<T>(ContentReference contentLink, CultureInfo language) where T : IContentData;

        IEnumerable<IContent> GetAncestors(ContentReference contentLink);

        IEnumerable<IContent> GetItems(IEnumerable<ContentReference> contentLinks, LoaderOptions settings);

        IEnumerable<IContent> GetItems(IEnumerable<ContentReference> contentLinks, CultureInfo language);

        IContent GetBySegment(ContentReference parentLink, string urlSegment, CultureInfo culture);
    }
}
