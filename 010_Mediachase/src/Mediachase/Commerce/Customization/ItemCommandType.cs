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

        Remove = 3,

        /// <summary>
        /// An item added to the navigation that runs a client script or opens a URL.
        /// </summary>
        ClientAction = 4,

        /// <summary>
        /// A change of an item of the navigation XML (its text, order, permissions or icon).
        /// </summary>
        Xml = 5
    }
}
