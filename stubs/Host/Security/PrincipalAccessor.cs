// Stands in for the CMS host framework: the principal accessor over the current request or thread.
using System.Security.Principal;
using EPiServer.ServiceLocation;

namespace EPiServer.Security
{
    [ServiceConfiguration(ServiceType = typeof(IPrincipalAccessor), Lifecycle = ServiceInstanceScope.Singleton)]
    public class PrincipalAccessor : IPrincipalAccessor
    {
        public IPrincipal Principal
        {
            get => PrincipalInfo.CurrentPrincipal;
            set => PrincipalInfo.CurrentPrincipal = value;
        }
    }
}
