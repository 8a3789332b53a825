// Stands in for the CMS host framework: a gadget that wants to know when it is removed.
using System;

namespace EPiServer.Shell.Gadgets
{
    public interface IGadgetNotify
    {
        void OnDeleted(Guid gadgetId);
    }
}
