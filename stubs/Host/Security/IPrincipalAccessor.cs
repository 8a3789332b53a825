// Stands in for the CMS host framework: access to the current principal.
using System.Security.Principal;

namespace EPiServer.Security
{
    public interface IPrincipalAccessor
    {
        IPrincipal Principal { get; set; }
    }
}
