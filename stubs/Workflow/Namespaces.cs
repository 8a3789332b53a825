// Stand-in for the WF3 namespaces that the workflow designer files import but take nothing from (the workflow
// compiler, markup serialization, designers and declarative rules). Each holds one empty class so that the
// using directives resolve.
namespace System.Workflow.ComponentModel.Compiler
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Workflow.ComponentModel.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Workflow.ComponentModel.Design
{
    internal static class NamespaceMarker
    {
    }
}

namespace System.Workflow.Activities.Rules
{
    internal static class NamespaceMarker
    {
    }
}
