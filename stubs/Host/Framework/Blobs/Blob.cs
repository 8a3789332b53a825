// Stands in for the CMS host framework: a stored binary object addressed by a uri.
using System;
using System.IO;

namespace EPiServer.Framework.Blobs
{
    public abstract class Blob
    {
        protected Blob(Uri id)
        {
            ID = id;
        }

        /// <summary>Gets the blob's address: its container followed by its own name.</summary>
        public Uri ID { get; }

        /// <summary>Opens the stored data for reading.</summary>
        public abstract Stream OpenRead();

        /// <summary>Opens a stream whose data replaces the stored data when it is closed.</summary>
        public abstract Stream OpenWrite();
    }
}
