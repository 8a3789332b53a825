/*
 * Maps file extensions to MIME content type names through one static table that the static
 * constructor fills once with built-in entries. Every public entry point first normalizes its
 * extension with CleanupExtension, so keys are always stored and looked up in lowercase with
 * WhitespaceChars trimmed from both ends. Resolve tries the table first, then any
 * ContentTypeResolve handlers, and finally Default. Register, Unregister and UnregisterAll change
 * this shared table, so their effect reaches every later Resolve in the application domain.
 */
using System;
using System.IO;
using System.Web;
using System.Collections;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Resolves a file extension to a registered content type name, if registered. 
	/// </summary>
	/// <remarks>
	/// Resolves a file extension to a registered content type name, if registered. 
	/// 
	/// You can register/unregister names using the <see cref="Register">Register</see> and <see cref="Unregister">Unregister</see> methods.
	/// </remarks>
	public static class ContentType
	{
		/// <summary>
		/// Raised whenever a requested file extension is not registered with this class.	
		/// </summary>
		/// <remarks>
		/// Raised whenever a requested file extension is not registered with this class.
		/// 
		/// Using this event handler, you can specify a custom content type name at runtime for unregistered extensions.
		///	</remarks>
		public static event ContentTypeResolveEventHandler ContentTypeResolve;
		/// <summary>
		/// These characters are trimmed from both ends of an extension. The same array serves
		/// lookups and registrations, so both sides always produce identical keys.
		/// </summary>
		private static char[] WhitespaceChars = { (char)(0x2e), (char)(0x9), (char)(0xa), (char)(0xb), (char)(0xc), (char)(0xd), (char)(0x20), (char)(0x85), (char)(0xa0), (char)(0x1680), (char)(0x2000), (char)(0x2001), (char)(0x2002), (char)(0x2003), (char)(0x2004), (char)(0x2005), (char)(0x2006), (char)(0x2007), (char)(0x2008), (char)(0x2009), (char)(0x200a), (char)(0x200b), (char)(0x2028), (char)(0x2029), (char)(0x3000), (char)(0xfeff) };
		/// <summary>
		/// A Hashtable built with the default comparer is case-sensitive, which is why every key
		/// passes through CleanupExtension first. The capacity of 256 leaves room beyond the 185
		/// built-in entries added below.
		/// </summary>
		private static Hashtable _contentTypeNameByExtensionDictionary = new Hashtable(256);
		/// <summary>
		/// Returned by Resolve when neither the table nor a handler supplies a name. The Default
		/// property can replace it at run time.
		/// </summary>
		private static string _default = "application/octet-stream";

		/// <summary>
		/// Runs once, before the class is first used. Hashtable.Add throws on a duplicate key, so
		/// listing an extension twice here would make the type initializer fail, and every later
		/// use of ContentType would throw TypeInitializationException. All keys are written already
		/// lowercase, matching what CleanupExtension produces.
		/// </summary>
		static ContentType()
		{

			_contentTypeNameByExtensionDictionary.Add("323", "text/h323");
			_contentTypeNameByExtensionDictionary.Add("acx", "application/internet-property-stream");
			_contentTypeNameByExtensionDictionary.Add("ai", "application/postscript");
			_contentTypeNameByExtensionDictionary.Add("aif", "audio/x-aiff");
			_contentTypeNameByExtensionDictionary.Add("aifc", "audio/x-aiff");
			_contentTypeNameByExtensionDictionary.Add("aiff", "audio/x-aiff");
			_contentTypeNameByExtensionDictionary.Add("asf", "video/x-ms-asf");
			_contentTypeNameByExtensionDictionary.Add("asr", "video/x-ms-asf");
			_contentTypeNameByExtensionDictionary.Add("asx", "video/x-ms-asf");
			_contentTypeNameByExtensionDictionary.Add("au", "audio/basic");
			_contentTypeNameByExtensionDictionary.Add("avi", "video/x-msvideo");
			_contentTypeNameByExtensionDictionary.Add("axs", "application/olescript");
			_contentTypeNameByExtensionDictionary.Add("bas", "text/plain");
			_contentTypeNameByExtensionDictionary.Add("bcpio", "application/x-bcpio");
			// bin and the other octet-stream entries (class, dms, exe, lha, lzh) keep that name
			// even after Default is changed, because the table is checked before the fallback.
			_contentTypeNameByExtensionDictionary.Add("bin", "application/octet-stream");
			_contentTypeNameByExtensionDictionary.Add("bmp", "image/bmp");
			_contentTypeNameByExtensionDictionary.Add("c", "text/plain");
			_contentTypeNameByExtensionDictionary.Add("cat", "application/vnd.ms-pkiseccat");
			_contentTypeNameByExtensionDictionary.Add("cdf", "application/x-cdf");
			_contentTypeNameByExtensionDictionary.Add("cer", "application/x-x509-ca-cert");
			_contentTypeNameByExtensionDictionary.Add("class", "application/octet-stream");
			_contentTypeNameByExtensionDictionary.Add("clp", "application/x-msclip");
			_contentTypeNameByExtensionDictionary.Add("cmx", "image/x-cmx");
			_contentTypeNameByExtensionDictionary.Add("cod", "image/cis-cod");
			_contentTypeNameByExtensionDictionary.Add("cpio", "application/x-cpio");
			_contentTypeNameByExtensionDictionary.Add("crd", "application/x-mscardfile");
			_contentTypeNameByExtensionDictionary.Add("crl", "application/pkix-crl");
			_contentTypeNameByExtensionDictionary.Add("crt", "application/x-x509-ca-cert");
			_contentTypeNameByExtensionDictionary.Add("csh", "application/x-csh");
			_contentTypeNameByExtensionDictionary.Add("css", "text/css");
			_contentTypeNameByExtensionDictionary.Add("dcr", "application/x-director");
			_contentTypeNameByExtensionDictionary.Add("der", "application/x-x509-ca-cert");
			_contentTypeNameByExtensionDictionary.Add("dir", "application/x-director");
			_contentTypeNameByExtensionDictionary.Add("dll", "application/x-msdownload");
			_contentTypeNameByExtensionDictionary.Add("dms", "application/octet-stream");
			// One name may serve several extensions, as doc and dot do here. Unregistering one of
			// them leaves the other in place.
			_contentTypeNameByExtensionDictionary.Add("doc", "application/msword");
			_contentTypeNameByExtensionDictionary.Add("dot", "application/msword");
			_contentTypeNameByExtensionDictionary.Add("dvi", "application/x-dvi");
			_contentTypeNameByExtensionDictionary.Add("dxr", "application/x-director");
			_contentTypeNameByExtensionDictionary.Add("eps", "application/postscript");
			_contentTypeNameByExtensionDictionary.Add("etx", "text/x-setext");
			_contentTypeNameByExtensionDictionary.Add("evy", "application/envoy");
			_contentTypeNameByExtensionDictionary.Add("exe", "application/octet-stream");
			_contentTypeNameByExtensionDictionary.Add("fif", "application/fractals");
			_contentTypeNameByExtensionDictionary.Add("flr", "x-world/x-vrml");
			_contentTypeNameByExtensionDictionary.Add("gif", "image/gif");
			_contentTypeNameByExtensionDictionary.Add("gtar", "application/x-gtar");
			_contentTypeNameByExtensionDictionary.Add("gz", "application/x-gzip");
			_contentTypeNameByExtensionDictionary.Add("h", "text/plain");
			_contentTypeNameByExtensionDictionary.Add("hdf", "application/x-hdf");
			_contentTypeNameByExtensionDictionary.Add("hlp", "application/winhlp");
			_contentTypeNameByExtensionDictionary.Add("hqx", "application/mac-binhex40");
			_contentTypeNameByExtensionDictionary.Add("hta", "application/hta");
			_contentTypeNameByExtensionDictionary.Add("htc", "text/x-component");
			// htm, html and stm all resolve to text/html. Resolve("HTML") is lowercased to html
			// and matches this entry.
			_contentTypeNameByExtensionDictionary.Add("htm", "text/html");
			_contentTypeNameByExtensionDictionary.Add("html", "text/html");
			_contentTypeNameByExtensionDictionary.Add("htt", "text/webviewhtml");
			_contentTypeNameByExtensionDictionary.Add("ico", "image/x-icon");
			_contentTypeNameByExtensionDictionary.Add("ief", "image/ief");
			_contentTypeNameByExtensionDictionary.Add("iii", "application/x-iphone");
			_contentTypeNameByExtensionDictionary.Add("ins", "application/x-internet-signup");
			_contentTypeNameByExtensionDictionary.Add("isp", "application/x-internet-signup");
			_contentTypeNameByExtensionDictionary.Add("jfif", "image/pipeg");
			// jpe, jpeg and jpg share image/jpeg. Resolve("JPG") is lowercased to jpg before the
			// lookup, so the letter case of the request does not matter.
			_contentTypeNameByExtensionDictionary.Add("jpe", "image/jpeg");
			_contentTypeNameByExtensionDictionary.Add("jpeg", "image/jpeg");
			_contentTypeNameByExtensionDictionary.Add("jpg", "image/jpeg");
			_contentTypeNameByExtensionDictionary.Add("js", "application/x-javascript");
			_contentTypeNameByExtensionDictionary.Add("latex", "application/x-latex");
			_contentTypeNameByExtensionDictionary.Add("lha", "application/octet-stream");
			_contentTypeNameByExtensionDictionary.Add("lsf", "video/x-la-asf");
			_contentTypeNameByExtensionDictionary.Add("lsx", "video/x-la-asf");
			_contentTypeNameByExtensionDictionary.Add("lzh", "application/octet-stream");
			_contentTypeNameByExtensionDictionary.Add("m13", "application/x-msmediaview");
			_contentTypeNameByExtensionDictionary.Add("m14", "application/x-msmediaview");
			_contentTypeNameByExtensionDictionary.Add("m3u", "audio/x-mpegurl");
			_contentTypeNameByExtensionDictionary.Add("man", "application/x-troff-man");
			_contentTypeNameByExtensionDictionary.Add("mdb", "application/x-msaccess");
			_contentTypeNameByExtensionDictionary.Add("me", "application/x-troff-me");
			_contentTypeNameByExtensionDictionary.Add("mht", "message/rfc822");
			_contentTypeNameByExtensionDictionary.Add("mhtml", "message/rfc822");
			_contentTypeNameByExtensionDictionary.Add("mid", "audio/mid");
			_contentTypeNameByExtensionDictionary.Add("mny", "application/x-msmoney");
			_contentTypeNameByExtensionDictionary.Add("mov", "video/quicktime");
			_contentTypeNameByExtensionDictionary.Add("movie", "video/x-sgi-movie");
			_contentTypeNameByExtensionDictionary.Add("mp2", "video/mpeg");
			_contentTypeNameByExtensionDictionary.Add("mp3", "audio/mpeg");
			_contentTypeNameByExtensionDictionary.Add("mpa", "video/mpeg");
			_contentTypeNameByExtensionDictionary.Add("mpe", "video/mpeg");
			_contentTypeNameByExtensionDictionary.Add("mpeg", "video/mpeg");
			_contentTypeNameByExtensionDictionary.Add("mpg", "video/mpeg");
			_contentTypeNameByExtensionDictionary.Add("mpp", "application/vnd.ms-project");
			_contentTypeNameByExtensionDictionary.Add("mpv2", "video/mpeg");
			_contentTypeNameByExtensionDictionary.Add("ms", "application/x-troff-ms");
			_contentTypeNameByExtensionDictionary.Add("mvb", "application/x-msmediaview");
			_contentTypeNameByExtensionDictionary.Add("nws", "message/rfc822");
			_contentTypeNameByExtensionDictionary.Add("oda", "application/oda");
			_contentTypeNameByExtensionDictionary.Add("p10", "application/pkcs10");
			_contentTypeNameByExtensionDictionary.Add("p12", "application/x-pkcs12");
			_contentTypeNameByExtensionDictionary.Add("p7b", "application/x-pkcs7-certificates");
			_contentTypeNameByExtensionDictionary.Add("p7c", "application/x-pkcs7-mime");
			_contentTypeNameByExtensionDictionary.Add("p7m", "application/x-pkcs7-mime");
			_contentTypeNameByExtensionDictionary.Add("p7r", "application/x-pkcs7-certreqresp");
			_contentTypeNameByExtensionDictionary.Add("p7s", "application/x-pkcs7-signature");
			_contentTypeNameByExtensionDictionary.Add("pbm", "image/x-portable-bitmap");
			_contentTypeNameByExtensionDictionary.Add("pdf", "application/pdf");
			_contentTypeNameByExtensionDictionary.Add("pfx", "application/x-pkcs12");
			_contentTypeNameByExtensionDictionary.Add("pgm", "image/x-portable-graymap");
			_contentTypeNameByExtensionDictionary.Add("pko", "application/ynd.ms-pkipko");
			_contentTypeNameByExtensionDictionary.Add("pma", "application/x-perfmon");
			_contentTypeNameByExtensionDictionary.Add("pmc", "application/x-perfmon");
			_contentTypeNameByExtensionDictionary.Add("pml", "application/x-perfmon");
			_contentTypeNameByExtensionDictionary.Add("pmr", "application/x-perfmon");
			_contentTypeNameByExtensionDictionary.Add("pmw", "application/x-perfmon");
			_contentTypeNameByExtensionDictionary.Add("pnm", "image/x-portable-anymap");
			_contentTypeNameByExtensionDictionary.Add("pot", "application/vnd.ms-powerpoint");
			_contentTypeNameByExtensionDictionary.Add("ppm", "image/x-portable-pixmap");
			_contentTypeNameByExtensionDictionary.Add("pps", "application/vnd.ms-powerpoint");
			_contentTypeNameByExtensionDictionary.Add("ppt", "application/vnd.ms-powerpoint");
			_contentTypeNameByExtensionDictionary.Add("prf", "application/pics-rules");
			_contentTypeNameByExtensionDictionary.Add("ps", "application/postscript");
			_contentTypeNameByExtensionDictionary.Add("pub", "application/x-mspublisher");
			_contentTypeNameByExtensionDictionary.Add("qt", "video/quicktime");
			_contentTypeNameByExtensionDictionary.Add("ra", "audio/x-pn-realaudio");
			_contentTypeNameByExtensionDictionary.Add("ram", "audio/x-pn-realaudio");
			_contentTypeNameByExtensionDictionary.Add("ras", "image/x-cmu-raster");
			_contentTypeNameByExtensionDictionary.Add("rgb", "image/x-rgb");
			_contentTypeNameByExtensionDictionary.Add("rmi", "audio/mid");
			_contentTypeNameByExtensionDictionary.Add("roff", "application/x-troff");
			_contentTypeNameByExtensionDictionary.Add("rtf", "application/rtf");
			_contentTypeNameByExtensionDictionary.Add("rtx", "text/richtext");
			_contentTypeNameByExtensionDictionary.Add("scd", "application/x-msschedule");
			_contentTypeNameByExtensionDictionary.Add("sct", "text/scriptlet");
			_contentTypeNameByExtensionDictionary.Add("setpay", "application/set-payment-initiation");
			_contentTypeNameByExtensionDictionary.Add("setreg", "application/set-registration-initiation");
			_contentTypeNameByExtensionDictionary.Add("sh", "application/x-sh");
			_contentTypeNameByExtensionDictionary.Add("shar", "application/x-shar");
			_contentTypeNameByExtensionDictionary.Add("sit", "application/x-stuffit");
			_contentTypeNameByExtensionDictionary.Add("snd", "audio/basic");
			_contentTypeNameByExtensionDictionary.Add("spc", "application/x-pkcs7-certificates");
			_contentTypeNameByExtensionDictionary.Add("spl", "application/futuresplash");
			_contentTypeNameByExtensionDictionary.Add("src", "application/x-wais-source");
			_contentTypeNameByExtensionDictionary.Add("sst", "application/vnd.ms-pkicertstore");
			_contentTypeNameByExtensionDictionary.Add("stl", "application/vnd.ms-pkistl");
			_contentTypeNameByExtensionDictionary.Add("stm", "text/html");
			_contentTypeNameByExtensionDictionary.Add("sv4cpio", "application/x-sv4cpio");
			_contentTypeNameByExtensionDictionary.Add("sv4crc", "application/x-sv4crc");
			_contentTypeNameByExtensionDictionary.Add("t", "application/x-troff");
			_contentTypeNameByExtensionDictionary.Add("tar", "application/x-tar");
			_contentTypeNameByExtensionDictionary.Add("tcl", "application/x-tcl");
			_contentTypeNameByExtensionDictionary.Add("tex", "application/x-tex");
			_contentTypeNameByExtensionDictionary.Add("texi", "application/x-texinfo");
			_contentTypeNameByExtensionDictionary.Add("texinfo", "application/x-texinfo");
			_contentTypeNameByExtensionDictionary.Add("tgz", "application/x-compressed");
			// tif and tiff are separate keys, so Register("tif", ...) later replaces only the
			// first of them.
			_contentTypeNameByExtensionDictionary.Add("tif", "image/tiff");
			_contentTypeNameByExtensionDictionary.Add("tiff", "image/tiff");
			_contentTypeNameByExtensionDictionary.Add("tr", "application/x-troff");
			_contentTypeNameByExtensionDictionary.Add("trm", "application/x-msterminal");
			_contentTypeNameByExtensionDictionary.Add("tsv", "text/tab-separated-values");
			_contentTypeNameByExtensionDictionary.Add("txt", "text/plain");
			_contentTypeNameByExtensionDictionary.Add("uls", "text/iuls");
			_contentTypeNameByExtensionDictionary.Add("ustar", "application/x-ustar");
			_contentTypeNameByExtensionDictionary.Add("vcf", "text/x-vcard");
			_contentTypeNameByExtensionDictionary.Add("vrml", "x-world/x-vrml");
			_contentTypeNameByExtensionDictionary.Add("wav", "audio/x-wav");
			_contentTypeNameByExtensionDictionary.Add("wcm", "application/vnd.ms-works");
			_contentTypeNameByExtensionDictionary.Add("wdb", "application/vnd.ms-works");
			_contentTypeNameByExtensionDictionary.Add("wks", "application/vnd.ms-works");
			_contentTypeNameByExtensionDictionary.Add("wmf", "application/x-msmetafile");
			_contentTypeNameByExtensionDictionary.Add("wps", "application/vnd.ms-works");
			_contentTypeNameByExtensionDictionary.Add("wri", "application/x-mswrite");
			_contentTypeNameByExtensionDictionary.Add("wrl", "x-world/x-vrml");
			_contentTypeNameByExtensionDictionary.Add("wrz", "x-world/x-vrml");
			_contentTypeNameByExtensionDictionary.Add("xaf", "x-world/x-vrml");
			_contentTypeNameByExtensionDictionary.Add("xbm", "image/x-xbitmap");
			_contentTypeNameByExtensionDictionary.Add("xla", "application/vnd.ms-excel");
			_contentTypeNameByExtensionDictionary.Add("xlc", "application/vnd.ms-excel");
			_contentTypeNameByExtensionDictionary.Add("xlm", "application/vnd.ms-excel");
			_contentTypeNameByExtensionDictionary.Add("xls", "application/vnd.ms-excel");
			_contentTypeNameByExtensionDictionary.Add("xlt", "application/vnd.ms-excel");
			_contentTypeNameByExtensionDictionary.Add("xlw", "application/vnd.ms-excel");
			_contentTypeNameByExtensionDictionary.Add("xof", "x-world/x-vrml");
			_contentTypeNameByExtensionDictionary.Add("xpm", "image/x-xpixmap");
			_contentTypeNameByExtensionDictionary.Add("xwd", "image/x-xwindowdump");
			// z and zip are distinct keys with different names, because lookup always matches the
			// whole key and never a prefix.
			_contentTypeNameByExtensionDictionary.Add("z", "application/x-compress");
			_contentTypeNameByExtensionDictionary.Add("zip", "application/zip");
		}
		/// <summary>
		/// Lowercases the extension and trims WhitespaceChars from both ends, so PDF becomes pdf. A
		/// null argument makes ToLower throw NullReferenceException, so every public method here
		/// needs a non-null extension.
		/// </summary>
		private static string CleanupExtension(string Extension)
		{
			return Extension.ToLower().Trim(WhitespaceChars);
		}
		/// <summary>
		/// Returns the registered content type name by the specified file path, if registered.
		/// </summary>
		/// <param name="Path">Path to the file.</param>
		/// <returns>The registered content type name by the specified file path, if registered.</returns>
		public static string ResolveByPath(string Path)
		{
			// Path.GetExtension returns an empty string when the path has none. An empty key is
			// not in the table, so it goes on to the handlers and Default. A null path yields a
			// null extension, which CleanupExtension cannot process.
			return ContentType.Resolve(System.IO.Path.GetExtension(Path));
		}
		/// <summary>
		/// Returns the registered content type name by the specified file extension, if registered.
		/// </summary>
		/// <param name="Extension">File extension.</param>
		/// <returns>The registered content type name by the specified file extension, if registered.</returns>
		public static string Resolve(string Extension)
		{
			// Both the lookup and the event arguments use the cleaned extension, so handlers see
			// the same form the table uses.
			Extension = CleanupExtension(Extension);

			if (_contentTypeNameByExtensionDictionary.ContainsKey(Extension))
			{
				return ((string)(_contentTypeNameByExtensionDictionary[Extension]));
			}
			else if (ContentType.ContentTypeResolve != null)
			{
				ContentTypeResolveEventArgs e = new ContentTypeResolveEventArgs(Extension);
				// Every attached handler runs with a null sender and shares one arguments object,
				// so a later handler can overwrite a name set by an earlier one.
				ContentType.ContentTypeResolve(null, e);
				// Name starts as string.Empty, so a handler that sets nothing leads to Default. A
				// handler that sets Name to null makes Resolve return null, because only the empty
				// string counts as no answer.
				if (e.Name != string.Empty)
					return e.Name;
			}
			// Reached when the extension is unregistered and no handler gave a non-empty name. For
			// example, Resolve("xyz") with no handlers returns Default, initially
			// application/octet-stream.
			return ContentType.Default;
		}
		/// <summary>
		/// Gets or sets the default content type name returned by this class, when a file extension is not registered with this class.
		/// </summary>
		public static string Default
		{
			get { return _default; }
			// The setter does no checking, so setting null or an empty string makes Resolve return
			// that value for every unresolved extension.
			set { _default = value; }
		}
		/// <summary>
		/// Registers a content type name with a specified file extension.
		/// </summary>
		/// <param name="Extension">File extension.</param>
		/// <param name="ContentTypeName">Content type name.</param>
		public static void Register(string Extension, string ContentTypeName)
		{
			// Register normalizes the key the same way Resolve does, so Register("JPG", ...)
			// replaces the built-in jpg entry.
			Extension = CleanupExtension(Extension);
			
			// Hashtable.Add throws on an existing key, so an existing entry is overwritten through
			// the indexer instead. Registering an extension again simply replaces its name.
			if (_contentTypeNameByExtensionDictionary.ContainsKey(Extension))
			{
				_contentTypeNameByExtensionDictionary[Extension] = ContentTypeName;
			}
			else
			{
				// A null ContentTypeName is accepted as a value. Resolve then returns null for
				// this extension, because a table hit comes before any fallback.
				_contentTypeNameByExtensionDictionary.Add(Extension, ContentTypeName);
			}
		}
		/// <summary>
		/// Unregisters a content type name using the specified file extension.
		/// </summary>
		/// <param name="Extension">File extension.</param>
		public static void Unregister(string Extension)
		{
			Extension = CleanupExtension(Extension);
			
			// Hashtable.Remove does nothing when the key is absent, so an unknown extension causes
			// no error. Afterwards, a removed extension is resolved by the handlers and Default.
			_contentTypeNameByExtensionDictionary.Remove(Extension);
		}
		/// <summary>
		/// Unregisters all registered content type names.
		/// </summary>
		public static void UnregisterAll()
		{
			// MSDN: Remove all keys and values from the Hashtable.
			_contentTypeNameByExtensionDictionary.Clear();
		}
	}
	/// <summary>
	/// Provides the custom delegate, end-developers can use to handle content type resolution.
	/// </summary>
	public delegate void ContentTypeResolveEventHandler(object sender, ContentTypeResolveEventArgs e);
	/// <summary>
	/// Provides data for the content type resolution event.
	/// </summary>
	public class ContentTypeResolveEventArgs : EventArgs
	{
		/// <summary>
		/// Holds the cleaned extension supplied by Resolve. Handlers can read it but not change it.
		/// </summary>
		private string _extension;
		/// <summary>
		/// string.Empty is the no-answer marker that Resolve tests, so this initial value must stay
		/// empty for the fallback to Default to work.
		/// </summary>
		private string _name = string.Empty;

		/// <summary>
		/// Creates a new instance of the ContentTypeResolveEventArgs class.
		/// </summary>
		/// <param name="Extension">The specified file extension.</param>
		public ContentTypeResolveEventArgs(string Extension)
		{
			_extension = Extension;
		}
		/// <summary>
		/// Gets the specified file extension.
		/// </summary>
		public string Extension
		{
			get { return _extension; }
		}
		/// <summary>
		/// Gets or sets the specified content type name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			// Handlers set this to supply a name. Resolve returns any value other than
			// string.Empty, including null.
			set { _name = value; }
		}
	}
}
