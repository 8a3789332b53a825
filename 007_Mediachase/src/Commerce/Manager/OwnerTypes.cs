/*
 * Lists the owner kinds, with zero standing for an undefined owner.
 */
using Mediachase.Commerce.Inventory;

namespace Mediachase.Commerce.Manager
{
    public enum OwnerTypes
    {
        Undefined = 0,
        Private = 1,
        Public = 2
    }
}
