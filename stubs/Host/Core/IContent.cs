// Stands in for the CMS host framework: a content item stored in the content tree.
using System;

namespace EPiServer.Core
{
    public interface IContent : IContentData
    {
        string Name { get; set; }

        ContentReference ContentLink { get; set; }

        ContentReference ParentLink { get; set; }

        Guid ContentGuid { get; set; }

        int ContentTypeID { get; set; }

        bool IsDeleted { get; set; }
    }
}
