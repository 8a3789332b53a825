// Stands in for the CMS host framework: the types found in the assemblies scanned at start-up.
using System;
using System.Collections.Generic;

namespace EPiServer.Framework.TypeScanner
{
    public interface ITypeScannerLookup
    {
        /// <summary>Gets every type of the scanned assemblies.</summary>
        IEnumerable<Type> AllTypes { get; }
    }
}
