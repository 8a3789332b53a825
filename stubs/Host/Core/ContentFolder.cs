// Stands in for the CMS host framework: a folder in the content tree.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class ContentFolder : ContentData, IContent
    {
        public virtual string Name { get; set; }

        public virtual ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;

        public virtual ContentReference ParentLink { get; set; } = ContentReference.EmptyReference;

        public virtual Guid ContentGuid { get; set; }

        public virtual int ContentTypeID { get; set; }

        public virtual bool IsDeleted { get; set; }
    }
}
