// Stands in for the CMS host framework: helpers of the editing shell for content items.
using System;
using EPiServer.Core;

namespace EPiServer.Cms.Shell
{
    public static class IContentExtensions
    {
        /// <summary>Gets the uri that names <paramref name="content"/> to the shell: the content scheme and its reference.</summary>
        public static Uri GetUri(this IContent content)
        {
            return new Uri("content:///" + content.ContentLink);
        }
    }
}
