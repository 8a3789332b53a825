// Stands in for the CMS host framework: a content reference to a page.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class PageReference : ContentReference
    {
        public static new readonly PageReference EmptyReference = new PageReference(0);

        public PageReference(int pageID)
            : base(pageID)
        {
        }

        public PageReference(int pageID, string remoteSite)
            : base(pageID, remoteSite)
        {
        }

        public PageReference(int pageID, int workID, string remoteSite, bool getPublishedOrLatest)
            : base(pageID, workID, remoteSite, getPublishedOrLatest)
        {
        }

        public PageReference(ContentReference contentLink)
            : base(contentLink.ID, contentLink.WorkID, contentLink.ProviderName, contentLink.GetPublishedOrLatest)
        {
        }

        public static new PageReference Parse(string complexReference)
        {
            if (!TryParseParts(complexReference, out var id, out var workId, out var provider))
            {
                throw new FormatException("Not a valid page reference: " + complexReference);
            }
            return new PageReference(id, workId, provider, false);
        }
    }
}
