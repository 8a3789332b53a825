using System;
using System.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload.Configuration
{
	/// <summary>
	/// A named download profile: the profile class (a BaseBlobProfile) and its settings.
	/// </summary>
	public class BlobProfileDownloadElement : ConfigurationElement
	{
		[ConfigurationProperty("name", IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return (string)this["name"]; }
			set { this["name"] = value; }
		}

		/// <summary>
		/// Gets or sets the assembly-qualified name of the profile class.
		/// </summary>
		[ConfigurationProperty("type", IsRequired = true)]
		public string Type
		{
			get { return (string)this["type"]; }
			set { this["type"] = value; }
		}

		/// <summary>
		/// Gets or sets the name of the cache profile downloads go through (none when empty).
		/// </summary>
		[ConfigurationProperty("cacheProfile")]
		public string CacheProfile
		{
			get { return (string)this["cacheProfile"]; }
			set { this["cacheProfile"] = value; }
		}

		/// <summary>
		/// Gets or sets the virtual folder the profile redirects into.
		/// </summary>
		[ConfigurationProperty("virtualPath")]
		public string VirtualPath
		{
			get { return (string)this["virtualPath"]; }
			set { this["virtualPath"] = value; }
		}
	}

	public class BlobProfileDownloadElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new BlobProfileDownloadElement();
		}

		protected override Object GetElementKey(ConfigurationElement element)
		{
			return ((BlobProfileDownloadElement)element).Name;
		}

		public new BlobProfileDownloadElement this[string name]
		{
			get { return (BlobProfileDownloadElement)BaseGet(name); }
		}
	}
}
