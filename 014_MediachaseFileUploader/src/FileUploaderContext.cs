/*
 * Holds upload settings that are read once from the application configuration, plus upload state
 * kept for each request. Every static property calls Initialize first. Initialize fills the static
 * fields from the configuration section, or, when the section is absent, sets only the two key
 * names and keeps the size defaults. Current keeps one instance per request in HttpContext.Items,
 * so everything that handles the same request shares its session uid, progress uid, session type,
 * provider and open streams. CheckUrlIsAllowed lowercases the request path and tests it against
 * deny patterns, then allow patterns, using the wildcard matcher PatternMatch.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Provides context - information (input, output).
	/// </summary>
	public class FileUploaderContext
	{
		/// <summary>
		/// Null means the configuration has not been loaded yet. Initialize tests this field to
		/// decide whether to read the section.
		/// </summary>
		private static string _sessionUidKey = null;
		private static string _tempFileStorageProviderKey = null;
		/// <summary>
		/// When the configuration section is missing, these int.MaxValue defaults stay in place, so
		/// size checks against them never trip.
		/// </summary>
		private static int _httpFileMaxSize = int.MaxValue;
		/// <summary>
		/// The module compares this value against the body length in kilobytes, not bytes.
		/// </summary>
		private static int _httpPostMaxSize = int.MaxValue;
		/// <summary>
		/// Read buffer size in bytes: 1024 * 640 = 655,360, unless the configuration sets another
		/// value.
		/// </summary>
		private static int _httpPostBufferSize = (1024 * 640);

		/// <summary>
		/// Patterns are stored lowercased. CheckUrlIsAllowed lowercases the path the same way, so
		/// matching ignores case.
		/// </summary>
		private static List<string> _AllowFilters = new List<string>();
		private static List<string> _DenyFilters = new List<string>();

		private Guid _sessionUid = Guid.Empty;
		private Guid _progressUid = Guid.Empty;
		/// <value>The open streams list.</value>
		internal List<OpenStreamInfo> OpenStreams { get { return _openStreamsList; } }
		/// <summary>
		/// Streams opened while the request runs. The module disposes all of them and clears the
		/// list at the end of the request.
		/// </summary>
		private List<OpenStreamInfo> _openStreamsList = new List<OpenStreamInfo>();
		private Web.TempFileStorageProvider _provider;
		/// <summary>
		/// Initializes a new instance of the <see cref="FileUploaderContext"/> class.
		/// </summary>
		private FileUploaderContext() { }

		/// <summary>
		/// Initializes static values.
		/// </summary>
		private static void Initialize()
		{
			if (_sessionUidKey == null)
			{
				// Double-checked locking
				lock (typeof(Web.TempFileStorage))
				{
					// This code will initialize the value just once
					if (_sessionUidKey == null)
					{
						// The section path is fixed. GetSection returns null for a missing section
						// instead of throwing, and the next branch handles that case.
						Configuration.FileUploaderContextSection section = (Configuration.FileUploaderContextSection)ConfigurationManager.GetSection("mediachase.fileUploader/fileUploaderContext");
						if (section == null)
						{
							// Only the fallback key names are set here. The sizes keep their field
							// defaults, and no filters or content types are registered.
							_sessionUidKey = "SessionUid";
							_tempFileStorageProviderKey = "TempFileStorageProvider";
							return;
						}

						_sessionUidKey = section.SessionUidKey;
						_tempFileStorageProviderKey = section.TempFileStorageProviderKey;
						_httpPostMaxSize = section.HttpPostMaxSize;
						_httpFileMaxSize = section.HttpFileMaxSize;
						_httpPostBufferSize = section.HttpPostBufferSize;
						// Process filters
						foreach (Configuration.FilterElement fl in section.Filters)
						{
							// Filter types other than Allow and Deny are ignored.
							switch (fl.Type)
							{
								case FilterType.Allow:
									_AllowFilters.Add(fl.RequestPath.ToLower());
									break;
								case FilterType.Deny:
									_DenyFilters.Add(fl.RequestPath.ToLower());
									break;
							}
						}
						// Process Content Types
						foreach (Configuration.ContentTypeElement ct in section.ContentTypes)
						{
							// Registers each configured extension-to-content-type mapping once,
							// because this block runs only on the first load.
							ContentType.Register(ct.Extension, ct.Name);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the session uid.
		/// </summary>
		/// <value>The session uid.</value>
		public Guid SessionUid
		{
			get
			{
				return _sessionUid;
			}
			set
			{
				_sessionUid = value;
			}
		}


		/// <summary>
		/// Gets or sets the progress uid.
		/// </summary>
		/// <value>The progress uid.</value>
		public Guid ProgressUid {
			get
			{
				return _progressUid;
			}
			set
			{
				_progressUid = value;
			}
		}

		/// <summary>
		/// Global when the query string supplied the session uid, Internal when the module
		/// generated one. Only Internal sessions are released at the end of the request.
		/// </summary>
		private FileUploaderSessionType _sessionType;
		/// <summary>
		/// Gets or sets the type of the session.
		/// </summary>
		/// <value>The type of the session.</value>
		public FileUploaderSessionType SessionType
		{
			get
			{
				return _sessionType;
			}
			set
			{
				_sessionType = value;
			}
		}

		/// <summary>
		/// Gets or sets the temp file storage provider.
		/// </summary>
		/// <value>The temp file storage provider.</value>
		public Web.TempFileStorageProvider TempFileStorageProvider
		{
			get
			{
				return _provider;
			}
			set
			{
				_provider = value;
			}
		}

		/// <summary>
		/// Key under which Current caches the per-request instance in HttpContext.Items.
		/// </summary>
		private const string HttpContextKeyName = "Mediachase.FileUploader.FileUploaderContext";
		/// <summary>
		/// Gets the current.
		/// </summary>
		/// <value>The current.</value>
		public static FileUploaderContext Current
		{
			get
			{
				// The as-cast yields null both when the key is absent and when an object of
				// another type is stored under it; in both cases a fresh context replaces the
				// entry. Requires an active HttpContext.
				FileUploaderContext context = HttpContext.Current.Items[HttpContextKeyName] as FileUploaderContext;
				if (context == null)
				{
					context = new FileUploaderContext();
					HttpContext.Current.Items[HttpContextKeyName] = context;
				}
				return context;
			}
		}

		/// <summary>
		/// Gets the session uid key.
		/// </summary>
		/// <value>The session uid key.</value>
		public static string SessionUidKey
		{
			get
			{
				// Each static getter calls Initialize first, so whichever one is read first
				// triggers the configuration load.
				Initialize();
				return _sessionUidKey;
			}
		}

		/// <summary>
		/// Gets the temp file storage provider key.
		/// </summary>
		/// <value>The temp file storage provider key.</value>
		public static string TempFileStorageProviderKey
		{
			get
			{
				Initialize();
				return _tempFileStorageProviderKey;
			}
		}

		/// <summary>
		/// Gets the size of the HTTP file max.
		/// </summary>
		/// <value>The size of the HTTP file max.</value>
		public static int HttpFileMaxSize
		{
			get
			{
				Initialize();
				return _httpFileMaxSize;
			}
		}
		/// <summary>
		/// Gets the size of the HTTP post max.
		/// </summary>
		/// <value>The size of the HTTP post max.</value>
		public static int HttpPostMaxSize
		{
			get
			{
				Initialize();
				return _httpPostMaxSize;
			}
		}
		/// <summary>
		/// Gets the size of the HTTP post buffer.
		/// </summary>
		/// <value>The size of the HTTP post buffer.</value>
		public static int HttpPostBufferSize
		{
			get
			{
				Initialize();
				return _httpPostBufferSize;
			}
		}

		/// <summary>
		/// check url is allowed
		/// </summary>
		/// <param name="requestPath">URL path</param>
		/// <returns>If no any info is aboutd filters return true.<br />
		/// If url contains in Deny list then return false.<br />
		/// If url contains in Allow list then return true.<br />
		/// else return true.<br />
		/// </returns>
		public static bool CheckUrlIsAllowed(string requestPath)
		{
			// Returns true when no filters are configured at all. Deny patterns are checked first,
			// so a path that matches both lists is rejected. A path that matches neither list is
			// also allowed.
			Initialize();
			if (_DenyFilters.Count == 0 && _AllowFilters.Count == 0)
				return true;

			// ToLower uses the current culture, the same way Initialize lowercased the patterns.
			string filterpath = requestPath.ToLower();

			foreach (string pattern in _DenyFilters)
			{
				if (PatternMatch(filterpath, pattern))
					return false;
			}

			foreach (string pattern in _AllowFilters)
			{
				if (PatternMatch(filterpath, pattern))
					return true;
			}

			return true;
		}

		/// <summary>
		/// Patterns the match.
		/// </summary>
		/// <param name="Source">The source.</param>
		/// <param name="Mask">The mask.</param>
		public static bool PatternMatch(string Source, string Mask)
		{
			// Null arguments throw. An exact string match returns true without any scanning.
			if (Source == null)
				throw new ArgumentNullException("Source");
			if (Mask == null)
				throw new ArgumentNullException("Mask");
			if (Source == Mask)
				return true;

			// Each array gets one extra slot that stays '\0'. The scans below treat it as the
			// end-of-string marker.
			char[] szSource = new char[Source.Length + 1];
			char[] szMask = new char[Mask.Length + 1];

			Source.CopyTo(0, szSource, 0, Source.Length);
			Mask.CopyTo(0, szMask, 0, Mask.Length);

			int j = 0;
			int i = 0;

			// First phase: compares character by character up to the first '*' in the mask, where
			// '?' matches any single character. For example, source "abc" with mask "a?c" matches
			// all three characters and leaves j at the end.
			while (j < Source.Length && szMask[i] != '*')
			{
				if (szMask[i] != szSource[j] && szMask[i] != '?')
				{
					return false;
				}
				i++;
				j++;
			}

			// mp remembers the mask index just after the last '*', and sp the source index to
			// retry from. On a mismatch the code backtracks, letting that '*' absorb one more
			// source character.
			int sp = 0, mp = 0;
			while (true)
			{
				// Once the source is exhausted, the mask matches only if nothing but '*'
				// characters remain in it.
				if (szSource[j] == '\0')
				{
					while (szMask[i] == '*')
						i++;
					if (szMask[i] == '\0')
						return true;
					else
						return false;
				}
				if (szMask[i] == '*')
				{
					// A '*' at the end of the mask matches the whole rest of the source.
					if (szMask[++i] == '\0')
						return true;

					mp = i;
					sp = j + 1;
				}
				else if (szMask[i] == szSource[j] || szMask[i] == '?')
				{
					i++;
					j++;
				}
				else
				{
					// Example: source "axbc" with mask "a*bc". The first phase stops at '*' with
					// j=1. The '*' then sets mp=2 and sp=2 without moving j. 'b' against 'x'
					// fails, so i goes back to 2, j becomes 2 and sp becomes 3. 'b' and 'c' then
					// match, and both strings end together, so the method returns true.
					i = mp;
					j = sp++;
				}
			}
		}
	}
}
