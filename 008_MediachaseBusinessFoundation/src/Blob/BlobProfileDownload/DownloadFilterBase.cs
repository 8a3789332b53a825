using System;
using System.Collections.Specialized;
using System.Configuration;
using Mediachase.BusinessFoundation.Configuration;

namespace Mediachase.BusinessFoundation.Blob.BlobProfileDownload
{
	/// <summary>
	/// A filter that a download profile runs over a blob stream before sending it (for example, to
	/// resize an image); configured by name under the blob configuration's downloadFilters.
	/// </summary>
	public abstract class DownloadFilterBase
	{
		/// <summary>
		/// Takes the request parameters the filter works with.
		/// </summary>
		public virtual void Initialize(NameValueCollection parameters)
		{
		}

		/// <summary>
		/// Replaces args.FilteredStream with the filtered stream.
		/// </summary>
		public abstract void ProcessFilter(object sender, DownloadFilterArgs args);

		/// <summary>
		/// Creates the filter configured under the given name; null when there is none.
		/// </summary>
		public static DownloadFilterBase GetFilterByCfgName(string name)
		{
			BusinessFoundationConfigurationSection section = BusinessFoundationConfigurationSection.Instance;
			if (section == null || section.BlobConfiguration == null)
				return null;

			ProviderSettings settings = section.BlobConfiguration.DownloadFilters[name];
			if (settings == null)
				return null;

			return (DownloadFilterBase)Activator.CreateInstance(Type.GetType(settings.Type, true));
		}
	}
}
