using System.Security.Principal;

namespace Mediachase.Commerce.Customization
{
    public enum ItemCommandType
    {
        /// <summary>
        /// Zero is the default for an unset field, so unset reads as Undefined.
        /// </summary>
        Undefined = 0,

        Add = 1,

        Update = 2,

        Remove = 3
    }
}
