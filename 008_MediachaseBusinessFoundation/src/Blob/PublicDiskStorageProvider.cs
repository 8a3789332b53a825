using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.IO;
using System.Web;
using System.Web.Hosting;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Keeps each blob as the file {path}/{uid}/{file name} in a folder the web server can serve
	/// directly; "path" is a virtual ("~/...") or physical folder.
	/// </summary>
	public class PublicDiskStorageProvider : BlobStorageProvider
	{
		private string _path;

		public override void Initialize(string name, NameValueCollection config)
		{
			if (config == null)
				throw new ArgumentNullException("config");

			string path = config["path"];
			if (String.IsNullOrEmpty(path))
				throw new ProviderException("The attribute 'path' is required.");
			config.Remove("path");

			this._path = path.StartsWith("~") ? HostingEnvironment.MapPath(path) : path;

			base.Initialize(name, config);
		}

		/// <summary>
		/// Gets the URL of the blob's file relative to the public folder.
		/// </summary>
		public static string GetRedirectUrl(BlobInfo blobInfo)
		{
			return blobInfo.Uid.ToString("N") + "/" + HttpUtility.UrlPathEncode(blobInfo.FileName);
		}

		private string GetFolder(Guid uid)
		{
			return Path.Combine(this._path, uid.ToString("N"));
		}

		private BlobInfo CreateInfo(Guid uid, FileInfo file)
		{
			BlobInfo info = new BlobInfo(uid);
			info.Provider = this.Name;
			info.FileName = file.Name;
			info.ContentSize = file.Length;
			info.Created = file.CreationTime;
			info.ContentType = Mediachase.FileUploader.ContentType.ResolveByPath(file.Name);
			info.AllowSearch = this.AllowSearch;
			return info;
		}

		public override BlobInfo GetInfo(Guid uidStream)
		{
			string folder = GetFolder(uidStream);
			if (!Directory.Exists(folder))
				return null;

			string[] files = Directory.GetFiles(folder);
			return files.Length == 0 ? null : CreateInfo(uidStream, new FileInfo(files[0]));
		}

		public override BlobInfo[] Search(string keyword)
		{
			List<BlobInfo> result = new List<BlobInfo>();
			if (this.AllowSearch && Directory.Exists(this._path))
			{
				foreach (string folder in Directory.GetDirectories(this._path))
				{
					Guid uid;
					if (!Guid.TryParse(Path.GetFileName(folder), out uid))
						continue;

					foreach (string file in Directory.GetFiles(folder))
					{
						if (Path.GetFileName(file).IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
							result.Add(CreateInfo(uid, new FileInfo(file)));
					}
				}
			}
			return result.ToArray();
		}

		public override Stream CreateStream(BlobInfo newBlobInfo)
		{
			if (newBlobInfo.Uid == Guid.Empty)
				newBlobInfo.Uid = Guid.NewGuid();
			newBlobInfo.Provider = this.Name;

			string folder = GetFolder(newBlobInfo.Uid);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
			Directory.CreateDirectory(folder);

			return new FileStream(Path.Combine(folder, Path.GetFileName(newBlobInfo.FileName)), FileMode.Create, FileAccess.Write);
		}

		public override Stream ReadStream(BlobInfo newBlobInfo)
		{
			return new FileStream(Path.Combine(GetFolder(newBlobInfo.Uid), Path.GetFileName(newBlobInfo.FileName)), FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		public override void StreamCommited(BlobInfo newBlobInfo, BlobInfo oldBlobInfo)
		{
			// The file is complete once its stream is closed; nothing is kept beside it.
		}

		public override void ReleaseStream(Guid uidStream)
		{
			string folder = GetFolder(uidStream);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}
}
