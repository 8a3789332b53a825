using System;
using System.ComponentModel;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Impl;
using Mediachase.Commerce.Catalog.Internal;
using Microsoft.Extensions.Options;
using Xunit;

namespace Commerce.Tests.Part010
{
    [Collection("ServiceLocator")]
    public class CatalogLicenseTests
    {
        /// <summary>The catalog context as CommerceInitialization builds it in a web application host.</summary>
        internal static CatalogContextImpl Catalog()
        {
            var options = Options.Create(new CatalogOptions());
            return new CatalogContextImpl(null, null, new LicenseValidator(true), new DefaultCatalogMetaDataModule(options), options);
        }

        private static void AssertRefused(ICatalogSystem catalog)
        {
            Assert.Throws<LicenseException>(() => catalog.GetCatalogEntriesDto(new[] { 1 }, false, TimeSpan.Zero));
            Assert.Throws<LicenseException>(() => catalog.SaveCatalogEntry(new CatalogEntryDto()));
            Assert.Throws<LicenseException>(() => catalog.DeleteCatalog(1));
        }

        [Fact]
        public void WithoutAValidLicenceTheCatalogIsNeitherReadNorWritten()
        {
            AssertRefused(Catalog());
        }

        [Fact]
        public void The_catalog_context_the_started_host_resolves_is_refused()
        {
            using (var host = new CommerceDatabaseHost())
            {
                AssertRefused(CatalogContext.Current);
                AssertRefused(host.Get<ICatalogSystem>());
                AssertRefused(host.Get<ReducedCacheCatalogSystemAccessor>()());
            }
        }
    }
}
