/*
 * Checks whether roles exist and assigns them, tests users' role membership, and answers admin and
 * ownership questions about the current web user. ASP.NET role names are compared
 * case-insensitively, while commerce role names must match exactly.
 */
using System.Linq;
using System.Web.Security;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Security;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Common.Settings;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public class RoleHelper
    {
        const string ExpertRoleName = "Expert";
        const string EveryoneRole = "Everyone";
        const string RegisteredRole = "Registered";

        public virtual bool RoleExistsInAspNetRoles(string roleName)
        {
            return Roles.GetAllRoles().Any(role => role.Equals(roleName, System.StringComparison.OrdinalIgnoreCase));
        }

        public virtual bool RoleExistsInCommerceSystem(string roleName)
        {
            return SecurityContext.Current.GetAllRegisteredRoles().Any(x => x.RoleName == roleName);
        }

        /// <summary>
        /// A null user is ignored. Each of the two ASP.NET roles and the two commerce global roles
        /// is assigned only when it exists in its own store.
        /// </summary>
        public virtual void AssignRolesToUser(MembershipUser user)
        {
            if (user == null)
            {
                return;
            }

            if (RoleExistsInAspNetRoles(EveryoneRole))
                Roles.AddUserToRole(user.UserName, EveryoneRole);

            if (RoleExistsInAspNetRoles(RegisteredRole))
                Roles.AddUserToRole(user.UserName, RegisteredRole);

            if (RoleExistsInCommerceSystem(AppRoles.EveryoneRole))
                SecurityContext.Current.AssignUserToGlobalRole(user, AppRoles.EveryoneRole);

            if (RoleExistsInCommerceSystem(AppRoles.RegisteredRole))
                SecurityContext.Current.AssignUserToGlobalRole(user, AppRoles.RegisteredRole);
        }

        public virtual bool IsCommerceExpert(string userName)
        {
            if (string.IsNullOrEmpty(userName))
            {
                return false;
            }

            var user = Membership.GetUser(userName);

            // False for an unknown user; otherwise true when any commerce role assignment is named
            // Expert in any casing.
            return (user != null) && SecurityContext.Current.ListAllUserRoleAssignments(user).Any(r => r.RoleName.Equals(ExpertRoleName, System.StringComparison.OrdinalIgnoreCase));
        }


        public virtual bool IsAdminOrOwner(int authorId)
        {
            if (!IsCurrentUserAuthenticated)
            {
                return false;
            }

            // Unauthenticated users get false and an admin gets true for any author. Anyone else
            // passes only when their own ID equals authorId, e.g. user 7 passes for authorId 7
            // alone.
            return !DefaultSecurity.CurrentUser.IsAdmin() ? DefaultSecurity.CurrentUser.ID.Equals(authorId) : true;
        }

        public virtual bool IsCurrentUserAuthenticated
        {
            get
            {
                // Needs a current HTTP request, and IsAdminOrOwner and IsAdmin depend on it.
                return System.Web.HttpContext.Current.User.Identity.IsAuthenticated;
            }
        }

        public virtual bool IsAdmin()
        {
            if (!IsCurrentUserAuthenticated)
            {
                return false;
            }

            return DefaultSecurity.CurrentUser.IsAdmin();
        }

        public virtual Common.Security.IUser CurrentUser
        {
            get { return DefaultSecurity.CurrentUser; }
        }
    }
}
