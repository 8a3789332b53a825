// Stands in for the CMS host framework: content whose data is a binary blob.
using System;
using EPiServer.Framework.Blobs;

namespace EPiServer.Core
{
    public interface IContentMedia : IContent
    {
        Blob BinaryData { get; set; }

        Uri BinaryDataContainer { get; }
    }
}
