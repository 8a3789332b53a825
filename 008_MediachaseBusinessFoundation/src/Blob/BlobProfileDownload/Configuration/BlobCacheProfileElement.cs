using System.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration
{
	/// <summary>
	/// A named download cache: blobs are copied into the virtual folder Path and served from there.
	/// </summary>
	public class BlobCacheProfileElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
			set { this["name"] = value; }
		}

		[ConfigurationProperty("path", IsRequired = true)]
		public string Path
		{
			get { return (string)this["path"]; }
			set { this["path"] = value; }
		}
	}
}
