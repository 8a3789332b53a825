using System;
using System.Globalization;
using System.Linq;
using System.Text;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.InventoryService.BusinessLogic
{
    /// <summary>
    /// Writes the request type and the change of an inventory operation into an operation key, and
    /// reads them back, so a later cancel or complete can rebuild the change.
    /// </summary>
    /// <remarks>
    /// The key is base 64 text, so it holds none of the '.', ',' and ':' separators that the order
    /// side uses to store several keys in one string.
    /// </remarks>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class OperationKeySerializer
    {
        private const char _separator = ';';
        private const int _partCount = 9;

        /// <summary>
        /// Writes an operation key.
        /// </summary>
        /// <param name="requestType">The type of the operation.</param>
        /// <param name="change">The change the operation made.</param>
        public virtual string Serialize(InventoryRequestType requestType, InventoryChange change)
        {
            if (change == null)
            {
                throw new ArgumentNullException(nameof(change));
            }

            var parts = new[]
            {
                requestType.ToString(),
                Uri.EscapeDataString(change.CatalogEntryCode ?? string.Empty),
                Uri.EscapeDataString(change.WarehouseCode ?? string.Empty),
                Format(change.PurchaseAvailableChange),
                Format(change.PreorderAvailableChange),
                Format(change.BackorderAvailableChange),
                Format(change.PurchaseRequestedChange),
                Format(change.PreorderRequestedChange),
                Format(change.BackorderRequestedChange)
            };
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join(_separator.ToString(), parts)));
        }

        /// <summary>
        /// Reads an operation key.
        /// </summary>
        /// <param name="operationKey">The key to read.</param>
        /// <param name="requestType">The type of the operation.</param>
        /// <param name="change">The change the operation made.</param>
        /// <returns>False when the key is empty or not an operation key.</returns>
        public virtual bool TryDeserialize(string operationKey, out InventoryRequestType requestType, out InventoryChange change)
        {
            requestType = default(InventoryRequestType);
            change = null;
            if (string.IsNullOrEmpty(operationKey))
            {
                return false;
            }

            string text;
            try
            {
                text = Encoding.UTF8.GetString(Convert.FromBase64String(operationKey));
            }
            catch (FormatException)
            {
                return false;
            }

            var parts = text.Split(_separator);
            if (parts.Length != _partCount ||
                !Enum.TryParse(parts[0], out requestType) ||
                !Enum.IsDefined(typeof(InventoryRequestType), requestType))
            {
                return false;
            }

            var quantities = new decimal[6];
            if (parts.Skip(3).Select((part, i) => decimal.TryParse(part, NumberStyles.Number, CultureInfo.InvariantCulture, out quantities[i])).Any(parsed => !parsed))
            {
                return false;
            }

            change = new InventoryChange(Uri.UnescapeDataString(parts[1]), Uri.UnescapeDataString(parts[2]),
                quantities[0], quantities[1], quantities[2], quantities[3], quantities[4], quantities[5]);
            return true;
        }

        private static string Format(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }
}
