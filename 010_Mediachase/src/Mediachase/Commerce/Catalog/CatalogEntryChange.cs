using System;
using System.Globalization;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Defines changes to catalog entries.
    /// </summary>
    public class CatalogEntryChange : IEquatable<CatalogEntryChange>
    {
        /// <summary>
        /// Gets the identifier of the catalog entry which was modified.
        /// </summary>
        public int CatalogEntryId { get; }

        /// <summary>
        /// Gets the code of the catalog entry which was modified.
        /// </summary>
        public string CatalogEntryCode { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogEntryChange"/> class.
        /// </summary>
        /// <param name="catalogEntryId">Identifier of the catalog entry which was modified.</param>
        /// <param name="catalogEntryCode">Code of the catalog entry which was modified.</param>
        public CatalogEntryChange(int catalogEntryId, string catalogEntryCode)
        {
            CatalogEntryId = catalogEntryId;
            CatalogEntryCode = catalogEntryCode;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CatalogEntryChange" /> class.
        /// </summary>
        /// <param name="queuedString">The queued string.</param>
        /// <remarks>Expects input string to be in the form of "entryId,code" (e.g. "123,sku123").</remarks>
        public CatalogEntryChange(string queuedString)
        {
            try
            {
                // With no comma the index is -1, Substring throws, and the error is rethrown as an
                // ArgumentException wrapping the cause.
                var commaIndex = queuedString.IndexOf(',');

                // The id is parsed with the current culture, while GetQueueableString writes it
                // with the invariant culture.
                CatalogEntryId = Int32.Parse(queuedString.Substring(0, commaIndex));

                // Everything after the first comma is the code, so codes may themselves contain
                // commas; "123,a,b" gives id 123 and code "a,b".
                CatalogEntryCode = queuedString.Substring(commaIndex + 1);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(String.Format("Could not parse queued string \"{0}\",", queuedString), "queuedString", ex);
            }
        }

        /// <summary>
        /// Gets the queueable string.
        /// </summary>
        /// <returns>The queuable string which can be parsed back using constructor with a string parameter.</returns>
        public string GetQueueableString()
        {
            // Output round-trips through the string constructor, for example id 123 and code
            // "sku123" give "123,sku123".
            return $"{CatalogEntryId.ToString(CultureInfo.InvariantCulture)},{CatalogEntryCode}";
        }

        /// <inheritdoc />
        public bool Equals(CatalogEntryChange other)
        {
            // Codes compare case-insensitively; the hash uses only the id, so equal instances
            // still hash alike.
            return
                other != null &&
                CatalogEntryId == other.CatalogEntryId &&
                string.Equals(CatalogEntryCode, other.CatalogEntryCode, StringComparison.OrdinalIgnoreCase);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as CatalogEntryChange);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return CatalogEntryId;
        }
    }
}
