// Stands in for the CMS host framework: a media file in the content tree, its data held in a blob.
using System;
using EPiServer.Core;
using EPiServer.Framework.Blobs;

namespace EPiServer
{
    [Serializable]
    public class MediaData : ContentData, IContentMedia
    {
        public virtual string Name { get; set; }

        public virtual ContentReference ContentLink { get; set; } = ContentReference.EmptyReference;

        public virtual ContentReference ParentLink { get; set; } = ContentReference.EmptyReference;

        public virtual Guid ContentGuid { get; set; }

        public virtual int ContentTypeID { get; set; }

        public virtual bool IsDeleted { get; set; }

        public virtual DateTime Created { get; set; }

        public virtual Blob BinaryData { get; set; }

        /// <summary>The blob container of this item, named by its content guid.</summary>
        public virtual Uri BinaryDataContainer => new Uri("epi.fx.blob://default/" + ContentGuid.ToString("N"));
    }
}
