using System.Security.Principal;

namespace Mediachase.Commerce.Security
{
	/// <summary>
	/// Defines the "id" by which security context can identify user or role.
	/// <seealso cref="GlobalRoleAssignment"/>
	/// <seealso cref="ScopeRoleAssignment"/>
	/// <seealso cref="OnlyForOwnerRoleAssignment"/>
	/// </summary>
    public class Principal
    {
		/// <summary>
		/// Gets or sets the identity of the principal.
		/// </summary>
		/// <value>The identity of the principal.</value>
		public string Identity { get; set; }

        /// <summary>
        /// Private so that instances are created only through CreateInstance.
        /// </summary>
        private Principal(string identity)
        {
            Identity = identity;
        }

		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns></returns>
		public static Principal CreateInstance(string name)
		{
			// The name is stored as given, with no check for null or empty, and is used as the
			// identity for either a user or a role.
			return new Principal(name);
		}
    }
}
