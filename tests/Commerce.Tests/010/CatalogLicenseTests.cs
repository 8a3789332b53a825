using System;
using System.ComponentModel;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Impl;
using Microsoft.Extensions.Options;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class CatalogLicenseTests
    {
        private static CatalogContextImpl Catalog()
        {
            var options = Options.Create(new CatalogOptions());
            return new CatalogContextImpl(null, null, new LicenseValidator(false), new DefaultCatalogMetaDataModule(options), options);
        }

        [Fact]
        public void WithoutAValidLicenceTheCatalogIsNeitherReadNorWritten()
        {
            var catalog = Catalog();

            Assert.Throws<LicenseException>(() => catalog.GetCatalogEntriesDto(new[] { 1 }, false, TimeSpan.Zero));
            Assert.Throws<LicenseException>(() => catalog.SaveCatalogEntry(new CatalogEntryDto()));
            Assert.Throws<LicenseException>(() => catalog.DeleteCatalog(1));
        }
    }
}
