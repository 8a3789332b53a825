// Stands in for the CMS host framework: a namespace the parts import without using any of its
// types; this internal class only makes the namespace exist.
namespace EPiServer.UI.Edit
{
    internal static class NamespaceDoc
    {
    }
}
