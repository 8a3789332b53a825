/*
 * Runs catalog meta-data setup on the first EnsureDefaultMetaData call, and later calls return
 * early once the flag is set.
 */
using EPiServer.ServiceLocation;
using Mediachase.MetaDataPlus.Configurator;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog
{
	// Responsible for ensuring that meta data is configured on boot.
	[ServiceConfiguration]
	internal class DefaultCatalogMetaDataModule 
	{
		private readonly IOptions<CatalogOptions> _catalogOptions;
		private readonly object _syncLock = new object();
		private bool _initialized;

		public DefaultCatalogMetaDataModule(IOptions<CatalogOptions> catalogOptions)
		{
			_catalogOptions = catalogOptions;
		}

		public void EnsureDefaultMetaData()
		{
			// This is the fast path after a successful setup, so the lock is skipped.
			if (_initialized)
				return;

			lock(_syncLock)
			{
				ConfigureMetaData();
				// The flag is set only after ConfigureMetaData returns, so an exception leaves it
				// false and the next call tries again.
				_initialized = true;
			}
		}

		private void ConfigureMetaData()
		{
			if (!_catalogOptions.Value.AutoConfigure)
				return;

			// A missing CatalogEntry meta class is taken to mean the schema has not been installed
			// yet.
			var catalogEntry = MetaClass.Load(CatalogContext.MetaDataContext, "CatalogEntry");
			if (catalogEntry == null)
				_catalogOptions.Value.ConfigureMetaData();
		}
	}
}
