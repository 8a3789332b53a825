/*
 * Holds BlobCacheProfileElement entries read from configuration. Each entry is keyed by its Name.
 * The indexer lets callers read or replace an entry by position, and each new entry created from
 * configuration is a fresh BlobCacheProfileElement.
 */
using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration
{
    public class BlobCacheProfileElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new BlobCacheProfileElement();
        }

        #region Element Based Code
        // Based on Element
        protected override Object GetElementKey(ConfigurationElement element)
        {
            return ((BlobCacheProfileElement)element).Name;
        }

        public BlobCacheProfileElement this[int index]
        {
            get { return (BlobCacheProfileElement)BaseGet(index); }
            set
            {
                // Any element already at this position is removed first, so assigning replaces it
                // in place. At a free position such as Count, the value is appended instead.
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }
        #endregion
    }
}
