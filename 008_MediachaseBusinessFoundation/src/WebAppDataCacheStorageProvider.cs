using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Web;
using System.Web.Caching;

namespace Mediachase.BusinessFoundation
{
    public sealed class WebAppDataCacheStorageProvider : DataCacheStorageProvider
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="WebAppDataCacheStorageProvider"/> class.
        /// </summary>
        public WebAppDataCacheStorageProvider()
        {
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Requires a current HttpContext; public members check for one before touching it.
        /// </summary>
        private global::System.Web.Caching.Cache InnerCache
        {
            get
            {
                return System.Web.HttpContext.Current.Cache;
            }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="config">The config.</param>
        /// <exception cref="T:System.ArgumentNullException">The name of the provider is null.</exception>
        /// <exception cref="T:System.ArgumentException">The name of the provider has a length of zero.</exception>
        /// <exception cref="T:System.InvalidOperationException">An attempt is made to call <see cref="M:System.Configuration.Provider.ProviderBase.Initialize(System.String,System.Collections.Specialized.NameValueCollection)"></see> on a provider after the provider has already been initialized.</exception>
        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
        }
        #endregion

        #region IDataCacheStorageProvider Members


        /// <summary>
        /// Keys look like "category$userId$key", e.g. "Menu$42$left". A "$" inside any part can
        /// make keys from different parts collide or match other patterns.
        /// </summary>
        private static string CreateUnicKey(string category, string userId, string key)
        {
            return category + "$" + userId + "$" + key;
        }

        private List<string> GetAllCacheKeys()
        {
            List<string> retVal = new List<string>();


            foreach (System.Collections.DictionaryEntry cachedObject in InnerCache)
            {
                retVal.Add((string)cachedObject.Key);
            }

            return retVal;
        }

        /// <summary>
        /// Wildcard match where "*" is any run of characters and "?" is one character, used to find
        /// keys by category or user.
        /// </summary>
        private static bool PatternMatch(string source, string mask)
        {
            if (source == mask)
                return true;

            if (source == null)
                throw new ArgumentNullException("source");
            if (mask == null)
                throw new ArgumentNullException("mask");

            // copy characters into a zero-ending array for fast access
            char[] src = new char[source.Length + 1];
            // The extra slot stays '\0' and marks the end, so a source or mask containing '\0'
            // ends matching early.
            char[] msk = new char[mask.Length + 1];
            source.CopyTo(0, src, 0, source.Length);
            mask.CopyTo(0, msk, 0, mask.Length);

            int srcPos = 0;
            int mskPos = 0;

            // check prefix without '*' wild cards
            for (; (srcPos < src.Length) && (msk[mskPos] != '*'); mskPos++, srcPos++)
            {
                if ((msk[mskPos] != src[srcPos]) && (msk[mskPos] != '?'))
                    return false;
            }

            int matchMsk = 0;
            int matchSrcPos = 0;

            while (true)
            {
                // if end of source string reached
                if (src[srcPos] == 0)
                {
                    // skip all wild cards in the mask
                    while (msk[mskPos] == '*')
                        mskPos++;

                    // if also end of mask reached - match ok
                    if (msk[mskPos] == 0)
                        return true;

                    // else return match failure
                    else
                        return false;
                }

                // if next char in mask is '*'
                if (msk[mskPos] == '*')
                {
                    // go to char after '*'
                    mskPos++;
                    // A trailing "*" matches the rest of the source at once.
                    if (msk[mskPos] == 0)
                        return true;

                    // remembers current mask position
                    matchMsk = mskPos;
                    // remember source pos for next iteration
                    matchSrcPos = srcPos + 1;
                }

                // else if chars are equal or '?' in mask
                else if ((msk[mskPos] == src[srcPos]) || (msk[mskPos] == '?'))
                {
                    //  go to next positions
                    mskPos++; srcPos++;
                }

                // no match - go from saved match position
                else
                {
                    // On mismatch, restart just after the last "*" and let that star absorb one
                    // more source character.
                    mskPos = matchMsk;
                    srcPos = matchSrcPos++;
                }
            }
        }
        #endregion

        #region IDataCacheStorageProvider Members

        /// <summary>
        /// Adds the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="fileDescriptors">The files.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        public override void Add(string category, IEnumerable<FileDescriptor> fileDescriptors, string userId, string key, object value)
        {
            // Check the input
            if (category == null)
                throw new ArgumentNullException("category");
            if (userId == null)
                throw new ArgumentNullException("userId");
            if (key == null)
                throw new ArgumentNullException("key");

            // CacheDependency
            List<string> fileList = new List<string>();
            // Entries without a path are skipped; with no files the dependency watches nothing and
            // only sliding expiration applies.
            foreach (FileDescriptor fd in fileDescriptors)
            {
                if (!string.IsNullOrEmpty(fd.FilePath))
                    fileList.Add(fd.FilePath);
            }

            CacheDependency dependency = new CacheDependency(fileList.ToArray());


            // Without a request the value is not cached at all, so a later GetValue returns null.
            if (HttpContext.Current == null)
                return;

            string uniqueKey = CreateUnicKey(category, userId, key);

            // Cache.Add keeps an existing entry under the same key rather than replacing it; call
            // Remove first to overwrite.
            InnerCache.Add(uniqueKey, value, dependency, global::System.Web.Caching.Cache.NoAbsoluteExpiration, this.SlidingExpiration,
                CacheItemPriority.Normal, null);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public override object GetValue(string category, string userId, string key)
        {
            if (category == null)
                throw new ArgumentNullException("category");
            if (userId == null)
                throw new ArgumentNullException("userId");
            if (key == null)
                throw new ArgumentNullException("key");

            if (HttpContext.Current == null)
                return null;

            string uniqueKey = CreateUnicKey(category, userId, key);

            return InnerCache.Get(uniqueKey);
        }

        /// <summary>
        /// Removes all.
        /// </summary>
        public override void RemoveAll()
        {
            if (HttpContext.Current == null)
                return;

            // Keys are copied first because removing entries while enumerating the cache is not
            // allowed.
            List<string> keysToRemove = this.GetAllCacheKeys();

            foreach (string key in keysToRemove)
            {
                // Clears the entire application cache, including entries this provider did not
                // add.
                InnerCache.Remove(key);
            }
        }

        /// <summary>
        /// Removes the by category.
        /// </summary>
        /// <param name="category">The category.</param>
        public override void RemoveByCategory(string category)
        {
            if (category == null)
                throw new ArgumentNullException("category");

            if (HttpContext.Current == null)
                return;

            List<string> keysList = this.GetAllCacheKeys();
            // Pattern "category$*$*" matches every user and key for that category.
            string uniqueKey = CreateUnicKey(category, "*", "*");

            foreach (string key in keysList)
            {
                if (PatternMatch(key, uniqueKey))
                {
                    InnerCache.Remove(key);
                }
            }
        }

        /// <summary>
        /// Removes the by user.
        /// </summary>
        /// <param name="userId">The user id.</param>
        public override void RemoveByUser(string userId)
        {
            if (userId == null)
                throw new ArgumentNullException("userId");

            if (HttpContext.Current == null)
                return;

            List<string> keysList = this.GetAllCacheKeys();
            // Pattern "*$userId$*"; a "$" in the category or key can make extra entries match.
            string uniqueKey = CreateUnicKey("*", userId, "*");

            foreach (string key in keysList)
            {
                if (PatternMatch(key, uniqueKey))
                {
                    InnerCache.Remove(key);
                }
            }

        }

        /// <summary>
        /// Removes the specified category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="key">The key.</param>
        public override void Remove(string category, string userId, string key)
        {
            if (category == null)
                throw new ArgumentNullException("category");
            if (userId == null)
                throw new ArgumentNullException("userId");
            if (key == null)
                throw new ArgumentNullException("key");

            if (HttpContext.Current == null)
                return;

            string uniqueKey = CreateUnicKey(category, userId, key);

            InnerCache.Remove(uniqueKey);
        }
        #endregion
    }
}
