// Stands in for the CMS host framework: the lookup the initialization engine fills from the scanned assemblies.
using System;
using System.Collections.Generic;

namespace EPiServer.Framework.TypeScanner
{
    internal class TypeScannerLookup : ITypeScannerLookup
    {
        public TypeScannerLookup(IEnumerable<Type> types)
        {
            AllTypes = types;
        }

        public IEnumerable<Type> AllTypes { get; }
    }
}
