// Stands in for the CMS host framework: thrown when a content item does not exist.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class ContentNotFoundException : EPiServerException
    {
        public ContentNotFoundException(ContentReference contentLink)
            : base("Content with id " + contentLink + " was not found")
        {
            ContentLink = contentLink;
        }

        public ContentReference ContentLink { get; }
    }
}
