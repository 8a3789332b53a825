#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Web;

using Mediachase.Commerce.Workflow;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Manager.Core;


namespace Mediachase.Commerce.Manager
{
	/// <summary>
	/// Maps a type, mode, class, field, place and locale to an .ascx control by matching file-name
	/// patterns. A locale subfolder is tried before the root folders.
	/// </summary>
	public class ControlPathResolver
	{
		const string AnySign = "@";
		/// <summary>
		/// The constructors never set this. It stays null until it is assigned.
		/// </summary>
		static ControlPathResolver _current = null;

		public static ControlPathResolver Current
		{
			get { return ControlPathResolver._current; }
			set { ControlPathResolver._current = value; }
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="ControlPathResolver"/> class.
		/// </summary>
		public ControlPathResolver()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ControlPathResolver"/> class.
		/// </summary>
		/// <param name="VirtualFolderPath">The virtual folder path.</param>
		public ControlPathResolver(string VirtualFolderPath)
		{
			Init(VirtualFolderPath);
		}

		/// <summary>
		/// One .ascx file: its control name, its wildcard key and its virtual path.
		/// </summary>
		protected class CacheItem
		{
			string _keyFormat = string.Empty;
			string _controlPath = string.Empty;
			string _name = string.Empty;

			public CacheItem(string Name, string KeyFormat, string ControlPath)
			{
				_name = Name;
				_keyFormat = KeyFormat;
				_controlPath = ControlPath;
			}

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

		Dictionary<string, List<CacheItem>> _cacheDic = new Dictionary<string, List<CacheItem>>();

		#region InnerCache
		protected Dictionary<string, List<CacheItem>> InnerCache
		{
			get { return _cacheDic; }
			set { _cacheDic = value; }
		}
		#endregion

		Dictionary<string, ResolvedPath> _outputCache = new Dictionary<string, ResolvedPath>();

		#region InnerOutputCache
		protected Dictionary<string, ResolvedPath> InnerOutputCache
		{
			get { return _outputCache; }
			set { _outputCache = value; }
		}
		#endregion

		private static int CompareCacheItem(CacheItem x, CacheItem y)
		{
			// Arguments are swapped, so lists sort in descending KeyFormat order under the current
			// culture's comparison. ResolveInCache returns the first match, so this order decides
			// which control wins when several patterns match.
			return string.Compare(y.KeyFormat, x.KeyFormat);
		}

		#region Init(params string[] virtualFolders)
		/// <summary>
		/// Inits the specified virtual folders.
		/// </summary>
		/// <param name="virtualFolders">The virtual folders.</param>
		public void Init(params string[] virtualFolders)
		{
			if (virtualFolders == null)
			{
				throw new ArgumentNullException("virtualFolders");
			}

			// The output cache holds results built from the old lists, so it is cleared with them.
			InnerCache.Clear();
			InnerOutputCache.Clear();

			foreach (string virtualFolderPath in virtualFolders)
			{
				// This needs HttpContext.Current, so Init only works while a request is being
				// served. Folders that don't exist are skipped.
				string phisicalPath = HttpContext.Current.Server.MapPath(virtualFolderPath);
				if (Directory.Exists(phisicalPath))
				{
					List<CacheItem> tempItems = LoadCacheItemList(virtualFolderPath, phisicalPath);
					// Files directly in a root folder go under "@". Files in each subfolder go
					// under the lowercased subfolder name, which Resolve treats as the locale.
					if (InnerCache.ContainsKey(AnySign))
					{
						InnerCache[AnySign].AddRange(tempItems);
					}
					else
					{
						InnerCache.Add(AnySign, tempItems);
					}

					string[] dirs = Directory.GetDirectories(phisicalPath);
					foreach (string path in dirs)
					{
						string name = Path.GetFileName(path);
						List<CacheItem> items = LoadCacheItemList(virtualFolderPath.TrimEnd('/') + "/" + name, Path.Combine(phisicalPath, name));
						// Empty subfolders get no entry, so their locale falls straight back to
						// "@".
						if (items.Count > 0)
						{
							if (InnerCache.ContainsKey(name.ToLower()))
							{
								InnerCache[name.ToLower()].AddRange(items);
							}
							else
							{
								InnerCache.Add(name.ToLower(), items);
							}
						}
					}
				}
			}

			// Sorting waits until every folder is loaded, so items from several roots are ordered
			// together.
			foreach (string key in InnerCache.Keys)
			{
				InnerCache[key].Sort(CompareCacheItem);
			}
		}
		#endregion

		#region LoadCacheItemList
		/// <summary>
		/// Loads the cache item list.
		/// </summary>
		/// <param name="virtualFolderPath">The virtual folder path.</param>
		/// <param name="path">The path.</param>
		/// <returns></returns>
		private static List<CacheItem> LoadCacheItemList(string virtualFolderPath, string path)
		{
			List<CacheItem> items = new List<CacheItem>();

			foreach (string fileName in Directory.GetFiles(path, "*.ascx", SearchOption.TopDirectoryOnly))
			{
				string fileNameOnly = Path.GetFileNameWithoutExtension(fileName).ToLower();
				string controlName = fileNameOnly;

				// Only the text after the first '!' becomes the control name. Without a '!', the
				// name is the whole lowercased file name.
				int startIndex = fileNameOnly.IndexOf('!');
				if (startIndex != -1)
				{
					//parse out the name of the control
					controlName = fileNameOnly.Substring(startIndex + 1);
					//format the rest of the control path
					fileNameOnly = fileNameOnly.Substring(0, startIndex);
				}

				// Example: "product.edit.@.@.@!editor.ascx" gives name "editor" and key
				// "product.edit.*.*.*.*". The trailing ".*" pairs with the trailing dot in Source.
				string keyFormat = fileNameOnly.Replace(AnySign, "*") + ".*";
				string controlPath = Path.Combine(virtualFolderPath, Path.GetFileName(fileName));

				items.Add(new CacheItem(controlName, keyFormat, controlPath));
			}

			return items;
		}
		#endregion

		/// <summary>
		/// Checks the in param.
		/// </summary>
		/// <param name="InParam">The in param.</param>
		/// <returns></returns>
		private static string CheckInParam(string InParam)
		{
			// Null or empty becomes "@". For Locale this means only the root-folder list is
			// searched.
			if (string.IsNullOrEmpty(InParam))
				return AnySign;

			return InParam.ToLower();
		}

		#region ResolveStrong
		/// <summary>
		/// Resolves the strong.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <returns></returns>
		public ResolvedPath ResolveStrong(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place)
		{
			return ResolveStrong(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, String.Empty);
		}

		/// <summary>
		/// Resolves the strong.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <param name="Locale">The locale.</param>
		/// <returns></returns>
		public ResolvedPath ResolveStrong(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string Locale)
		{
			ResolvedPath res = Resolve(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, Locale);

			if (res == null)
				return null;

			Locale = CheckInParam(Locale);

			MetaTypeName = CheckInParam(MetaTypeName);
			Mode = CheckInParam(Mode);
			MetaClassName = CheckInParam(MetaClassName);
			MetaFieldName = CheckInParam(MetaFieldName);
			Place = CheckInParam(Place);

			// Each part the caller gave must appear as a substring of the matched key. A result
			// reached only through a "*" for that part is rejected.
			if ((MetaTypeName == AnySign) || (res.Key.Contains(MetaTypeName)))
				if ((Mode == AnySign) || (res.Key.Contains(Mode)))
					if ((MetaClassName == AnySign) || (res.Key.Contains(MetaClassName)))
						if ((MetaFieldName == AnySign) || (res.Key.Contains(MetaFieldName)))
							if ((Place == AnySign) || (res.Key.Contains(Place)))
								return res;

			return null;
		}
		#endregion

		#region Resolve
		/// <summary>
		/// Resolves the specified meta type name.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <returns></returns>
		public ResolvedPath Resolve(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place)
		{
			return Resolve(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, String.Empty);
		}
		#endregion

		#region Resolve
		/// <summary>
		/// Resolves the specified meta type name.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <param name="Locale">The locale.</param>
		/// <returns></returns>
		public ResolvedPath Resolve(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string Locale)
		{
			// Only MetaTypeName may not be null. Every other null part becomes "@".
			if (MetaTypeName == null)
			{
				throw new ArgumentNullException("MetaTypeName");
			}

			Locale = CheckInParam(Locale);
			MetaTypeName = CheckInParam(MetaTypeName);
			Mode = CheckInParam(Mode);
			MetaClassName = CheckInParam(MetaClassName);
			MetaFieldName = CheckInParam(MetaFieldName);
			Place = CheckInParam(Place);

			// The last empty element makes Source end with a dot, e.g.
			// ("Product","Edit",null,null,null) gives "product.edit.@.@.@.". Missing parts stay
			// "@", which a "*" in a key matches.
			string Source = String.Join(".", new string[] { MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, String.Empty });

			ResolvedPath res = null;
			// first resolve in store virtual folder
			if (InnerCache.ContainsKey(Locale))
				res = ResolveInCache(Locale, Source, InnerCache[Locale]);
			if (res == null)
			{
				if (!Locale.Equals(AnySign))
					res = ResolveInCache(AnySign, Source, InnerCache[AnySign]);
			}
			return res;
		}

		private ResolvedPath ResolveInCache(string Locale, string Source, List<CacheItem> Cache)
		{
			// The key includes the cache's locale, so a locale hit and a default-folder hit for
			// one Source are stored apart.
			string cachekey = String.Format("{0}::{1}", Locale, Source);
			lock (typeof(ControlPathResolver))
			{
				// Only hits are stored, so a Source with no match scans the list again on every
				// call.
				if (InnerOutputCache.ContainsKey(cachekey))
					return InnerOutputCache[cachekey];
			}

			// The scan runs outside the lock, so two threads may build the same result. Only the
			// first one is stored.
			foreach (CacheItem item in Cache)
			{
				if (WildcardUtil.PatternMatch(Source, item.KeyFormat))
				{
					ResolvedPath res = new ResolvedPath(item.Name, item.ControlPath, item.KeyFormat);
					lock (typeof(ControlPathResolver))
					{
						if (!InnerOutputCache.ContainsKey(cachekey))
							InnerOutputCache.Add(cachekey, res);
					}
					return res;
				}
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Resolves the by name.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <param name="ResolvedPathName">Name of the resolved path.</param>
		/// <returns></returns>
		public ResolvedPath ResolveByName(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string ResolvedPathName)
		{
			ResolvedPath[] res = ResolveAll(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place);

			foreach (ResolvedPath rp in res)
			{
				// Names were lowercased at load time, so ResolvedPathName must be lowercase to
				// match. Locale results come first, so they win over default ones with the same
				// name.
				if (rp.Name == ResolvedPathName)
				{
					return rp;
				}
			}

			return null;
		}

		#region ResolveAll

		/// <summary>
		/// Resolves the all.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <returns></returns>
		public ResolvedPath[] ResolveAll(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place)
		{
			return ResolveAll(MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, String.Empty);
		}

		/// <summary>
		/// Resolves the all.
		/// </summary>
		/// <param name="MetaTypeName">Name of the meta type.</param>
		/// <param name="Mode">The mode.</param>
		/// <param name="MetaClassName">Name of the meta class.</param>
		/// <param name="MetaFieldName">Name of the meta field.</param>
		/// <param name="Place">The place.</param>
		/// <param name="Locale">The locale.</param>
		/// <returns></returns>
		public ResolvedPath[] ResolveAll(string MetaTypeName, string Mode, string MetaClassName, string MetaFieldName, string Place, string Locale)
		{
			if (MetaTypeName == null)
			{
				throw new ArgumentNullException("MetaTypeName");
			}

			Locale = CheckInParam(Locale);
			MetaTypeName = CheckInParam(MetaTypeName);
			Mode = CheckInParam(Mode);
			MetaClassName = CheckInParam(MetaClassName);
			MetaFieldName = CheckInParam(MetaFieldName);
			Place = CheckInParam(Place);

			string Source = String.Join(".", new string[] { MetaTypeName, Mode, MetaClassName, MetaFieldName, Place, String.Empty });

			List<ResolvedPath> solutionList = new List<ResolvedPath>();

			// first resolve in store virtual folder
			if (InnerCache.ContainsKey(Locale))
				solutionList.AddRange(ResolveAll(Locale, Source, InnerCache[Locale]));

			// Locale matches are added before default-folder matches and both are kept, so a name
			// can appear twice.
			if (Locale != AnySign)
				solutionList.AddRange(ResolveAll(AnySign, Source, InnerCache[AnySign]));

			return solutionList.ToArray();
		}
		private ResolvedPath[] ResolveAll(string Locale, string Source, List<CacheItem> Cache)
		{
			List<ResolvedPath> res = new List<ResolvedPath>();
			foreach (CacheItem item in Cache)
			{
				if (WildcardUtil.PatternMatch(Source, item.KeyFormat))
				{
					ResolvedPath rpath = new ResolvedPath(item.Name, item.ControlPath, item.KeyFormat);
					res.Add(rpath);
				}
			}
			return res.ToArray();
		}
		#endregion
	}
}
