using System;
using System.Configuration.Provider;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Holds only BlobStorageProvider instances.
	/// </summary>
	public class BlobStorageProviderCollection : ProviderCollection
	{
		public override void Add(ProviderBase provider)
		{
			if (provider == null)
				throw new ArgumentNullException("provider");

			if (!(provider is BlobStorageProvider))
				throw new ArgumentException(string.Format("Provider must implement the interface '{0}'", typeof(BlobStorageProvider).Name), "provider");

			base.Add(provider);
		}

		/// <summary>
		/// Gets the provider with the specified name, or null.
		/// </summary>
		public new BlobStorageProvider this[string name]
		{
			get { return (BlobStorageProvider)base[name]; }
		}
	}
}
