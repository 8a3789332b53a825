using System;
using System.Security.Principal;

using EPiServer.Security;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// Provides the current security principal.
    /// </summary>
    [Obsolete("This type is no longer used. Use EPiServer.Security.PrincipalInfo.CurrentPrincipal instead.  Will remain at least until Aug 2020.", false)]
    public class CurrentUserService
    {
        /// <summary>
        /// Gets the current user.
        /// </summary>
        /// <returns>Returns current security principal.</returns>
        public virtual IPrincipal GetCurrentUser()
        {
            // Delegates directly to PrincipalInfo.CurrentPrincipal, so overriding this method is
            // the only way to supply a different principal.
            return PrincipalInfo.CurrentPrincipal;
        }
    }
}
