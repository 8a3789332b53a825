// Stands in for the CMS host framework: the principal of the current request or thread.
using System.Security.Principal;
using System.Threading;
using System.Web;

namespace EPiServer.Security
{
    /// <summary>
    /// Wraps a principal; <see cref="Current"/> and <see cref="CurrentPrincipal"/> give the one of the
    /// current request, or of the current thread outside a request.
    /// </summary>
    public class PrincipalInfo
    {
        private static readonly IPrincipal Anonymous = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);

        public PrincipalInfo(IPrincipal principal)
        {
            Principal = principal ?? Anonymous;
        }

        public IPrincipal Principal { get; }

        public string Name => Principal.Identity?.Name ?? string.Empty;

        public static PrincipalInfo Current => new PrincipalInfo(CurrentPrincipal);

        public static IPrincipal CurrentPrincipal
        {
            get => HttpContext.Current?.User ?? Thread.CurrentPrincipal ?? Anonymous;
            set
            {
                if (HttpContext.Current != null)
                {
                    HttpContext.Current.User = value;
                }
                Thread.CurrentPrincipal = value;
            }
        }
    }
}
