using System.Linq;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// Represents the global role assignment class.
    /// </summary>
    public class GlobalRoleAssignment : SecurityRoleAssignment
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="GlobalRoleAssignment"/> class.
		/// </summary>
		/// <param name="principal">The principal.</param>
		/// <param name="roleName">Name of the role.</param>
		public GlobalRoleAssignment(Principal principal, string roleName)
        {
            // Carries no scope or check mode, so the role applies regardless of scope.
            this.Principal = principal;
            RoleName = roleName;
        }

        /// <summary>
        /// Creates the instance from the derived class.
        /// </summary>
        /// <returns></returns>
        protected override SecurityRoleAssignment CreateInstance()
        {
            // Copies the principal and role name only; other state set on this instance after
            // construction is not carried over.
            return new GlobalRoleAssignment(this.Principal, RoleName);
        }
    }
}
