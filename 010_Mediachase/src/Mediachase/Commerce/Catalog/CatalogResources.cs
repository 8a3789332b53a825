using System;
using System.IO;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Reads the resources embedded in the assembly for the catalog.
    /// </summary>
    internal static class CatalogResources
    {
        private const string CatalogSystemResourceName = "Mediachase.Commerce.Catalog.CatalogSystem.xml";

        /// <summary>
        /// Gets the meta data definition of the catalog meta classes and fields, as installed by
        /// <see cref="CatalogOptions.ConfigureMetaData"/>.
        /// </summary>
        public static byte[] CatalogSystem
        {
            get
            {
                using (var stream = typeof(CatalogResources).Assembly.GetManifestResourceStream(CatalogSystemResourceName))
                {
                    if (stream == null)
                    {
                        throw new InvalidOperationException($"The resource '{CatalogSystemResourceName}' is not embedded in the assembly.");
                    }

                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        return memory.ToArray();
                    }
                }
            }
        }
    }
}
