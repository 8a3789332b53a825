// Stands in for the Microsoft.Data.SqlClient package on this platform (its net48 build needs a Windows-only
// native library): the package's namespaces Microsoft.Data.Sql and Microsoft.Data.SqlTypes, which the parts
// import but take no type from.
namespace Microsoft.Data.Sql
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Data.SqlTypes
{
    internal static class NamespaceMarker { }
}
