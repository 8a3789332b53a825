using System.Web.Security;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// use for Security Check 
    /// </summary>
    public interface ISecurityCheck
    {
        /// <summary>
        /// Gets a value indicating whether [permission check enable].
        /// </summary>
        /// <value><c>true</c> if [permission check enable]; otherwise, <c>false</c>.</value>
        bool PermissionCheckEnable { get; }

         /// <summary>
        /// Checks a user specified permission for a SecurityPrincipal.
        /// </summary>
        /// <param name="user">The user information.</param>
        /// <param name="permission">The permission name.</param>
        /// <param name="securityObj">The SecurityPrincipal instance []Don't type MembershipUser].</param>
        /// <returns>true if a user have a permission</returns>
        bool CheckPermission(MembershipUser user, string permission, object securityObj);  
    }
}
