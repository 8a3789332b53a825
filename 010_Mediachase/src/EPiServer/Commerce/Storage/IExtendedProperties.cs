/*
 * Exposes a non-generic Hashtable of extra properties on the implementer.
 */
using System.Collections;

namespace EPiServer.Commerce.Storage
{
    public interface IExtendedProperties
    {
        Hashtable Properties { get; }
    }
}
