// Stands in for the CMS host framework: blobs kept in this process's memory.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using EPiServer.ServiceLocation;

namespace EPiServer.Framework.Blobs
{
    [ServiceConfiguration(typeof(IBlobFactory), Lifecycle = ServiceInstanceScope.Singleton)]
    public class MemoryBlobFactory : IBlobFactory
    {
        private readonly ConcurrentDictionary<Uri, byte[]> _data = new ConcurrentDictionary<Uri, byte[]>();

        public Blob CreateBlob(Uri container, string extension)
        {
            var id = new Uri(container.ToString().TrimEnd('/') + "/" + Guid.NewGuid().ToString("N") + extension);
            _data[id] = new byte[0];
            return new MemoryBlob(id, this);
        }

        public void Delete(Uri id)
        {
            var prefix = id.ToString().TrimEnd('/') + "/";
            foreach (var key in _data.Keys.Where(k => k == id || k.ToString().StartsWith(prefix, StringComparison.Ordinal)).ToList())
            {
                byte[] removed;
                _data.TryRemove(key, out removed);
            }
        }

        private class MemoryBlob : Blob
        {
            private readonly MemoryBlobFactory _factory;

            public MemoryBlob(Uri id, MemoryBlobFactory factory)
                : base(id)
            {
                _factory = factory;
            }

            public override Stream OpenRead()
            {
                byte[] data;
                if (!_factory._data.TryGetValue(ID, out data))
                {
                    throw new FileNotFoundException("The blob " + ID + " does not exist.");
                }
                return new MemoryStream(data, false);
            }

            public override Stream OpenWrite()
            {
                return new WriteStream(this);
            }

            private class WriteStream : MemoryStream
            {
                private readonly MemoryBlob _blob;

                public WriteStream(MemoryBlob blob)
                {
                    _blob = blob;
                }

                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        _blob._factory._data[_blob.ID] = ToArray();
                    }
                    base.Dispose(disposing);
                }
            }
        }
    }
}
