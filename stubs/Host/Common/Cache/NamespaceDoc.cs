// Stands in for the CMS host framework: the community cache namespace. The parts import it but
// use none of its types, so this internal class only makes the namespace exist.
namespace EPiServer.Common.Cache
{
    internal static class NamespaceDoc
    {
    }
}
