/*
 * Declares two exception types that add no state or behavior of their own. Each forwards the usual
 * four constructors to CatalogException, so callers can catch them separately by type.
 */
using System;
using System.Runtime.Serialization;

namespace Mediachase.Commerce.Catalog.Exceptions;

[Serializable]
public class CircularDependencyException : CatalogException
{
    public CircularDependencyException()
    {
    }

    public CircularDependencyException(string message) : base(message)
    {
    }

    public CircularDependencyException(string message, Exception inner) : base(message, inner)
    {
    }

    /// <summary>
    /// Runtime serialization calls this to rebuild the exception, and it hands the stored data
    /// straight to the base class.
    /// </summary>
    protected CircularDependencyException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}

[Serializable]
public class InvalidObjectException : CatalogException
{
    public InvalidObjectException()
    {
    }

    public InvalidObjectException(string message) : base(message)
    {
    }

    public InvalidObjectException(string message, Exception inner) : base(message, inner)
    {
    }

    protected InvalidObjectException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
