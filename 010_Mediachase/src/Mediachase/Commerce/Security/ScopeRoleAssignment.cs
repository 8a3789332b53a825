namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// Represents the scope role assignment class.
    /// <seealso cref="GlobalRoleAssignment"/>
    /// <seealso cref="OnlyForOwnerRoleAssignment"/>
    /// </summary>
    public class ScopeRoleAssignment : SecurityRoleAssignment
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="ScopeRoleAssignment"/> class.
		/// </summary>
		/// <param name="principal">The principal.</param>
		/// <param name="roleName">Name of the role.</param>
		/// <param name="scope">The scope.</param>
		/// <param name="checkMode">The permission's inheritance checking mode bit. See <see cref="SecurityCheckMode"/>.</param>
		public ScopeRoleAssignment(Principal principal, string roleName, SecurityScope scope, SecurityCheckMode checkMode)
        {
            this.Principal = principal;
            RoleName = roleName;
            // Scope and CheckMode together define where the role applies and how inherited
            // permissions are checked.
            Scope = scope;
            CheckMode = checkMode;
        }

        /// <summary>
        /// Creates the instance of <see cref="ScopeRoleAssignment"/>.
        /// </summary>
        /// <returns>A new instance of the <see cref="ScopeRoleAssignment"/> class.</returns>
        protected override SecurityRoleAssignment CreateInstance()
        {
            // CheckMode is read through .Value, so copying throws InvalidOperationException if
            // CheckMode has been cleared to null after construction.
            return new ScopeRoleAssignment(this.Principal, RoleName, Scope, CheckMode.Value);
        }
    }
}
