using System;
using System.IO;
using System.Web;
using System.Web.Hosting;
using Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// A download cache: a copy of each blob is kept as {Path}/{uid}/{file name} and later requests are
	/// redirected to it.
	/// </summary>
	public class BlobCacheProfile
	{
		private BlobCacheProfileElement _element;

		public BlobCacheProfile(BlobCacheProfileElement element)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			this._element = element;
		}

		/// <summary>
		/// Gets the cache profile configured under the given name; null when there is none.
		/// </summary>
		public static BlobCacheProfile GetProfileByName(string name)
		{
			BusinessFoundationConfigurationSection section = BusinessFoundationConfigurationSection.Instance;
			if (section != null && section.BlobConfiguration != null)
			{
				foreach (BlobCacheProfileElement element in section.BlobConfiguration.CacheProfiles)
				{
					if (element.Name == name)
						return new BlobCacheProfile(element);
				}
			}
			return null;
		}

		private string GetFolder(Guid uid)
		{
			return Path.Combine(HostingEnvironment.MapPath(this._element.Path), uid.ToString("N"));
		}

		/// <summary>
		/// Gets the app-absolute URL of the cached copy of the blob, if there is one.
		/// </summary>
		public bool TryGetCache(Guid uid, out string url)
		{
			url = null;
			string folder = GetFolder(uid);
			if (!Directory.Exists(folder))
				return false;

			string[] files = Directory.GetFiles(folder);
			if (files.Length == 0)
				return false;

			url = VirtualPathUtility.ToAbsolute(VirtualPathUtility.AppendTrailingSlash(this._element.Path)) +
				uid.ToString("N") + "/" + HttpUtility.UrlPathEncode(Path.GetFileName(files[0]));
			return true;
		}

		/// <summary>
		/// Copies the stream into the cache and rewinds it for the response.
		/// </summary>
		public void AddToCache(Stream stream, BlobInfo blobInfo)
		{
			string folder = GetFolder(blobInfo.Uid);
			Directory.CreateDirectory(folder);
			using (FileStream file = new FileStream(Path.Combine(folder, Path.GetFileName(blobInfo.FileName)), FileMode.Create))
			{
				stream.CopyTo(file);
			}
			stream.Seek(0, SeekOrigin.Begin);
		}
	}
}
