/*
 * Integer constants for an inventory status: 0 is disabled, 1 is enabled.
 */
namespace Mediachase.Commerce.Catalog
{
    public class InventoryStatus
    {
        public const int Disabled = 0;
        public const int Enabled = 1;
    }
}
