namespace Mediachase.Commerce.Security
{
    public class OnlyForOwnerRoleAssignment : SecurityRoleAssignment
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="OnlyForOwnerRoleAssignment"/> class.
		/// </summary>
		/// <param name="principal">The principal.</param>
		/// <param name="roleName">Name of the role.</param>
		public OnlyForOwnerRoleAssignment(Principal principal, string roleName)
        {
            this.Principal = principal;
            RoleName = roleName;
            // This flag is the only thing that sets this assignment apart from a global one;
            // CreateInstance sets it again through the constructor.
            IsOnlyForOwner = true;
        }

        protected override SecurityRoleAssignment CreateInstance()
        {
            // The copy shares the same Principal reference rather than cloning it.
            return new OnlyForOwnerRoleAssignment(this.Principal, RoleName);
        }
    }
}
