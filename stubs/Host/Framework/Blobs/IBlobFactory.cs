// Stands in for the CMS host framework: creates and deletes blobs.
using System;

namespace EPiServer.Framework.Blobs
{
    public interface IBlobFactory
    {
        /// <summary>Creates an empty blob in <paramref name="container"/>, named with <paramref name="extension"/>.</summary>
        Blob CreateBlob(Uri container, string extension);

        /// <summary>Deletes the blob, or every blob in the container, at <paramref name="id"/>.</summary>
        void Delete(Uri id);
    }
}
