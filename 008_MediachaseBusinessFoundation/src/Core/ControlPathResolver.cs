using Mediachase.BusinessFoundation.Data.Meta.Management;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace Mediachase.BusinessFoundation.Core
{
    /// <summary>
    /// Resolve control path, use in structure: [Locale] \ [Meta Type].[Install Mode].[Class].[Field].[Place].ascx
    /// </summary>
    public class ControlPathResolver
    {
        /// <summary>
        /// One scanned template file: Name is the part after '!' or the whole lowered file name,
        /// KeyFormat is the wildcard pattern built from the file name, ControlPath is the virtual
        /// path used to load it.
        /// </summary>
        protected class CacheItem
        {
            public CacheItem(string Name, string KeyFormat, string ControlPath)
            {
                _name = Name;
                _keyFormat = KeyFormat;
                _controlPath = ControlPath;
            }

            private string _keyFormat = string.Empty;
            private string _controlPath = string.Empty;
            private string _name = string.Empty;

            public string KeyFormat
            {
                get { return _keyFormat; }
                set { _keyFormat = value; }
            }

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public string ControlPath
            {
                get { return _controlPath; }
                set { _controlPath = value; }
            }
        }

        #region Implement Singleton
        /// <summary>
        /// Never set here; a host must assign Current before use, otherwise it stays null.
        /// </summary>
        private static ControlPathResolver _current;

        public static ControlPathResolver Current
        {
            get { return _current; }
            set { _current = value; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// LoadCacheItemList swaps this character for '*' inside file names, so it has to stay a
        /// single character.
        /// </summary>
        const string AnySign = "@"; //may be single char only
        #endregion

        #region Properties
        Dictionary<string, List<CacheItem>> _cacheDic = new Dictionary<string, List<CacheItem>>();
        Dictionary<string, ResolvedPath> _outputCache = new Dictionary<string, ResolvedPath>();

        protected Dictionary<string, List<CacheItem>> InnerCache
        {
            get
            {
                return _cacheDic;
            }
            set
            {
                _cacheDic = value;
            }
        }

        protected Dictionary<string, ResolvedPath> InnerOutputCache
        {
            get { return _outputCache; }
            set { _outputCache = value; }
        }
        #endregion

        #region Ctor
        public ControlPathResolver()
        {
        }


        /// <summary>
        /// Creates instance of ctrl path resolver using arg as virtual path for templates
        /// </summary>
        /// <param name="VirtualFolderPath">folder where templates can be found : "{virtual path}/[{locale}/]{type}.{mode}.{clsname}.{fieldname}.{place}[!{name}].ascx" </param>
        public ControlPathResolver(string VirtualFolderPath)
        {
            this.Init(VirtualFolderPath);
        }
        #endregion

        #region Init methods
        /// <summary>
        /// Compares y to x, so lists sort in descending ordinal-culture order. Names holding '@'
        /// ('*' once converted) sort after letters, which puts specific templates ahead of wildcard
        /// ones; the first-match search in ResolveInCache depends on this.
        /// </summary>
        private static int CompareCacheItem(CacheItem x, CacheItem y)
        {
            return string.Compare(y.KeyFormat, x.KeyFormat);
        }

        /// <summary>
        /// Inits this instance. Executes scanning of templates and update internal cache.
        /// It also resets internal ouput path cache. This cache will update automatically.
        /// </summary>
        public void Init(params string[] virtualFolders)
        {
            if (virtualFolders == null)
                throw new ArgumentNullException("virtualFolders");

            // Both caches are rebuilt from scratch, so any output path cached from earlier scans
            // is dropped.
            InnerCache.Clear();
            InnerOutputCache.Clear();

            foreach (string virtualFolderPath in virtualFolders)
            {
                //skip invalid paths
                string path = HttpContext.Current.Server.MapPath(virtualFolderPath);
                if (!Directory.Exists(path))
                    continue;

                // Process for locale == ALL_LOCALES
                List<CacheItem> AnyLocaleCacheList;
                // Files directly in a folder apply to every locale and go under the '@' key;
                // several folders merge into one list.
                AnyLocaleCacheList = LoadCacheItemList(virtualFolderPath, path);

                // Even an empty list is stored under '@', so Resolve can index InnerCache[AnySign]
                // once any folder exists. If no folder exists, that key is missing and falling
                // back to it throws.
                if (InnerCache.ContainsKey(AnySign))
                {
                    InnerCache[AnySign].AddRange(AnyLocaleCacheList);
                }
                else
                {
                    InnerCache.Add(AnySign, AnyLocaleCacheList);
                }

                //check locale directories
                foreach (string subpath in Directory.GetDirectories(path))
                {
                    string directoryName = Path.GetFileName(subpath);

                    // Each subfolder name is taken as a locale. Keys are lowered so they match the
                    // lowered Locale from CheckInParam.
                    List<CacheItem> localeCacheList = LoadCacheItemList(Path.Combine(virtualFolderPath, directoryName), Path.Combine(path, directoryName));


                    // Empty subfolders add no key, so their locale falls straight back to '@'.
                    if (localeCacheList.Count > 0)
                    {
                        if (InnerCache.ContainsKey(directoryName.ToLower()))
                        {
                            InnerCache[directoryName.ToLower()].AddRange(localeCacheList);
                        }
                        else
                        {
                            InnerCache.Add(directoryName.ToLower(), localeCacheList);
                        }
                    }
                }
            }

            // Sorting runs only after all folders are merged, so ordering is global and not per
            // folder.
            foreach (string locale in InnerCache.Keys)
            {
                InnerCache[locale].Sort(CompareCacheItem);
            }
        }

        private static List<CacheItem> LoadCacheItemList(string virtualFolderPath, string path)
        {
            // convert list
            List<CacheItem> objList = new List<CacheItem>();
            foreach (string fullPath in Directory.GetFiles(path, "*.ascx", SearchOption.TopDirectoryOnly))
            {
                // Lowered because Resolve lowers its arguments too, so matching ignores case.
                string filePath = Path.GetFileNameWithoutExtension(fullPath).ToLower();
                string FriendlyName = filePath;
                // A '!' splits the match pattern from a friendly name, so "task.@.@.@.@!grid" gets
                // pattern "task.*.*.*.*.*" and Name "grid".
                int extensionIndex = filePath.IndexOf('!');
                if (extensionIndex != -1)
                {
                    FriendlyName = filePath.Substring(extensionIndex + 1);
                    filePath = filePath.Substring(0, extensionIndex);
                }

                // The trailing ".*" lines up with the trailing '.' that Resolve adds from the
                // empty sixth join item.
                string cacheKey = filePath.Replace(ControlPathResolver.AnySign, "*") + ".*";
                // The path uses the virtual folder passed in, which includes the locale subfolder
                // for files found there.
                string ctrlPath = Path.Combine(virtualFolderPath, Path.GetFileName(fullPath));

                objList.Add(new CacheItem(FriendlyName, cacheKey, ctrlPath));
            }
            return objList;
        }

        #endregion

        #region Resolve Strong methods
        public ResolvedPath ResolveStrong(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place)
        {
            return ResolveStrong(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, string.Empty);
        }

        /// <summary>
        /// Resolves strong template path for metaclass field value (little Process model)
        /// </summary>
        /// <param name="MetaTypeName">Name of the metatype.</param>
        /// <param name="Mode">Name of the install mode : "Standalone", "Project" etc. Can be '@'</param>
        /// <param name="MetaClassName">Name of the metaclass. Can be '@'</param>
        /// <param name="MetaFieldName">Name of the metafield. Can be '@'</param>
        /// <param name="Place">Name of place in metaclass. Can be '@'</param>
        /// <param name="Locale">Name of the locale. Can be '@'</param>
        /// <returns>ResolvedPath for specified arguments or null reference.</returns>
        public ResolvedPath ResolveStrong(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string Locale)
        {
            // Matching is done first with wildcards; the checks after it throw out results that
            // came only from a wildcard template.
            ResolvedPath resPath = this.Resolve(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, Locale);

            if (resPath == null)
                return resPath;

            Locale = CheckInParam(Locale);
            MetaTypeName = CheckInParam(MetaTypeName);
            Mode = CheckInParam(Mode);
            MetaClassName = CheckInParam(MetaClassName);
            MetaFieldName = CheckInParam(MetaFieldName);
            Place = CheckInParam(Place);

            // Each given value has to appear literally in the matched key, or the result is
            // rejected. This is a substring test, so "task" also matches inside "tasklist".
            if (MetaTypeName != AnySign && !resPath.Key.Contains(MetaTypeName))
                return null;

            if (Mode != AnySign && !resPath.Key.Contains(Mode))
                return null;

            if (MetaClassName != AnySign && !resPath.Key.Contains(MetaClassName))
                return null;

            if (MetaFieldName != AnySign && !resPath.Key.Contains(MetaFieldName))
                return null;

            if (Place != AnySign && !resPath.Key.Contains(Place))
                return null;

            return resPath;
        }
        #endregion

        #region Resolve methods
        //! main purpose: You cannot set as value for parameters: '.' (is a key) and 'null' (throw Exception)
        public ResolvedPath Resolve(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place)
        {
            return Resolve(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, String.Empty);
        }

        /// <summary>
        /// Resolves template path for metaclass field value (little Process model)
        /// </summary>
        /// <param name="MetaTypeName">Name of the metatype. Can be '@'</param>
        /// <param name="Mode">Name of the install mode : "Standalone", "Project" etc. Can be '@'</param>
        /// <param name="MetaClassName">Name of the metaclass. Can be '@'</param>
        /// <param name="MetaFieldName">Name of the metafield. Can be '@'</param>
        /// <param name="Place">Name of place in metaclass. Can be '@'</param>
        /// <param name="Locale">Name of the locale. Can be '@'</param>
        /// <returns>ResolvedPath for specified arguments or null reference.</returns>
        public ResolvedPath Resolve(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string Locale)
        {
            // Only the type name is checked here; the other arguments become '@' through
            // CheckInParam.
            if (MetaTypeName == null)
                throw new ArgumentNullException("MetaTypeName");

            Locale = CheckInParam(Locale);
            MetaTypeName = CheckInParam(MetaTypeName);
            Mode = CheckInParam(Mode);
            MetaClassName = CheckInParam(MetaClassName);
            MetaFieldName = CheckInParam(MetaFieldName);
            Place = CheckInParam(Place);

            // Builds "type.mode.class.field.place." with a trailing dot; for example "task",
            // "project" and nothing else gives "task.project.@.@.@.".
            string sourceFormat = String.Join(".", new string[] { MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, string.Empty });
            ResolvedPath res = null;

            // process path by locale
            if (InnerCache.ContainsKey(Locale))
            {
                res = ResolveInCache(Locale, sourceFormat, InnerCache[Locale]);
            }

            // When the locale has no match, templates valid for any locale are tried next.
            if (res == null && Locale != AnySign)
            {
                res = ResolveInCache(AnySign, sourceFormat, InnerCache[AnySign]);
            }

            return res;
        }


        /// <summary>
        /// The output cache key includes the locale because the same source can resolve differently
        /// in each locale list.
        /// </summary>
        private ResolvedPath ResolveInCache(string Locale, string Source, List<CacheItem> Cache)
        {
            string key = string.Format("{0}::{1}", Locale, Source);

            // GET RESULT FROM CACHE
            lock (typeof(ControlPathResolver))
            {
                if (InnerOutputCache.ContainsKey(key))
                {
                    return InnerOutputCache[key];
                }
            }

            // Returns the first match, which after the descending sort is the most specific
            // template. Misses are not cached, so they scan again each call.
            foreach (CacheItem rawKey in Cache)
            {
                if (WildcardUtil.PatternMatch(Source, rawKey.KeyFormat))
                {
                    ResolvedPath resPath = new ResolvedPath(rawKey.Name, rawKey.ControlPath, rawKey.KeyFormat);

                    // CACHE FOUND INFO
                    lock (typeof(ControlPathResolver))
                    {
                        if (!InnerOutputCache.ContainsKey(key))
                        {
                            InnerOutputCache.Add(key, resPath);
                        }
                    }
                    return resPath;
                }
            }

            // Misses are not cached, so the same miss scans the list again on each call.
            return null;
        }
        #endregion


        #region ResolveByName methods
        /// <summary>
        /// Searches only the locale and '@' lists, with the locale given as empty (that is, '@'),
        /// and returns the first one whose friendly name equals the argument exactly; Name is
        /// stored lowercase.
        /// </summary>
        public ResolvedPath ResolveByName(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string ResolvedPathName)
        {
            foreach (ResolvedPath path in ResolveAll(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, string.Empty))
            {
                if (path.Name == ResolvedPathName)
                    return path;
            }
            return null;
        }

        public ResolvedPath[] ResolveAll(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place)
        {
            return ResolveAll(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, string.Empty);
        }
        #endregion

        #region ResolveAll methods
        //! main purpose: You cannot set as value for parameters: '.' (is a key) and 'null' (throw Exception)
        public ResolvedPath[] ResolveAll(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string Locale)
        {
            if (MetaTypeName == null)
                throw new ArgumentNullException("MetaTypeName");

            Locale = CheckInParam(Locale);
            MetaTypeName = CheckInParam(MetaTypeName);
            Mode = CheckInParam(Mode);
            MetaClassName = CheckInParam(MetaClassName);
            MetaFieldName = CheckInParam(MetaFieldName);
            Place = CheckInParam(Place);

            List<ResolvedPath> result = new List<ResolvedPath>();
            string sourceFormat = String.Join(".", new string[] { MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, string.Empty });

            // process path by locale
            if (InnerCache.ContainsKey(Locale))
            {
                result.AddRange(ResolveAll(Locale, sourceFormat, InnerCache[Locale]));
            }

            // Locale matches come first and '@' matches follow, so one template can be listed
            // twice when the locale is '@'.
            if (Locale != AnySign)
            {
                result.AddRange(ResolveAll(AnySign, sourceFormat, InnerCache[AnySign]));
            }

            return result.ToArray();
        }

        /// <summary>
        /// Returns every match in sort order with no caching, unlike ResolveInCache.
        /// </summary>
        private ResolvedPath[] ResolveAll(string Locale, string Source, List<CacheItem> Cache)
        {
            List<ResolvedPath> result = new List<ResolvedPath>();

            foreach (CacheItem rawKey in Cache)
            {
                if (WildcardUtil.PatternMatch(Source, rawKey.KeyFormat))
                {
                    ResolvedPath resPath = new ResolvedPath(rawKey.Name, rawKey.ControlPath, rawKey.KeyFormat);
                    result.Add(resPath);
                }
            }

            return result.ToArray();
        }


        #endregion

        #region private methods

        //! main purpose:
        //! empty string or null reference is treated as '@' (any)
        private static string CheckInParam(string InParam)
        {
            //ini as 'ANY'
            if (string.IsNullOrEmpty(InParam))
            {
                return AnySign;
            }
            return InParam.ToLower();
        }

        #endregion
    }
}
