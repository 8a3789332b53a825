using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Catalog.Exceptions;

/// <summary>
/// The base of the exceptions the catalog throws.
/// </summary>
[Serializable]
public class CatalogException : Exception
{
    public CatalogException()
    {
    }

    public CatalogException(string message) : base(message)
    {
    }

    public CatalogException(string message, Exception inner) : base(message, inner)
    {
    }

    protected CatalogException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
