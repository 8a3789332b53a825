/*
 * Answers role and permission questions for customer contacts and organizations. Role, permission
 * and assignment data goes through a repository, which is either a plain data repository or a
 * cached one depending on EnableCaching. A membership user is turned into principals keyed by
 * their customer contact's primary key, and a contact is created and saved if none exists.
 * CheckPermission resolves a scope and an owner from the secured object and then evaluates global,
 * scoped and owner-only role assignments for each principal, walking up the organization
 * hierarchy. The constructor seeds the default admin roles once per process through a static flag.
 */
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Security.Configuration;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Linq;
using System.Web.Security;

namespace Mediachase.Commerce.Customers.Security
{
    public class CustomerSecurityProvider : ISecurityProvider, ISecurityCheck, IRoleManagement
    {        
        public const string ProviderName = "CustomerSecurityProvider";
        /// <summary>
        /// Static, so the admin role seeding in InstallAdminRoles runs at most once per process
        /// across all provider instances; it is cleared after the first attempt whatever the
        /// outcome.
        /// </summary>
        private static bool _mdNeedInstall = true;
        private bool _enableCaching = true;
        
        private readonly CustomerSecurityCachedDataRepository _cachedRepository;

        public bool EnableCaching
        {
            get
            {
                return _enableCaching;
            }

            set
            {
                if (_enableCaching != value)
                {
                    // Only when caching is switched from off to on is the cache reset, so entries
                    // left from before it was disabled are not served after writes that went to
                    // the uncached repository.
                    if (!_enableCaching)
                    {
                        _cachedRepository.ResetCache();
                    }
                }

                _enableCaching = value;
            }
        }

        private CustomerSecurityDataRepository _repository = new CustomerSecurityDataRepository();

        protected virtual ISecurityRepository Repository
        {
            get
            {
                ISecurityRepository result = _repository;
                // Every repository call in this class goes through this property, so toggling
                // EnableCaching takes effect on the next call.
                if (EnableCaching)
                {
                    result = _cachedRepository;
                }

                return result;
            }
        }

        public CustomerSecurityProvider() : this(ServiceLocator.Current.GetInstance<CustomerOptions>())
        {
        }

        public CustomerSecurityProvider(CustomerOptions customerOptions)
        {
            // The cached repository must exist before InstallAdminRoles runs, because the seeding
            // reads and writes through Repository, which returns this instance while caching is
            // on.
            _cachedRepository = new CustomerSecurityCachedDataRepository(customerOptions);
            InstallAdminRoles();
        }

        public SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions)
        {
            return Repository.CreateRole(roleName, permissions);
        }

        public SecurityRole GetRoleByName(string roleName)
        {
            return this.Repository.LoadRole(roleName);
        }

        public SecurityRole UpdateRole(SecurityRole role)
        {
            if (role == null)
            {
                throw new ArgumentNullException("role");
            }

            var result = role;

            // Loading, removals and additions share one data context transaction, so nothing is
            // committed unless Commit is reached.
            using (var tran = DataContext.Current.BeginTransaction())
            {
                result = Repository.LoadRole(result.RoleName);

                if (result == null)
                {
                    // If the stored role is not found, the diff starts from an empty in-memory
                    // role, so every requested permission is added.
                    result = new SecurityRole(role.RoleName);
                }

                // Returns the permissions of the first sequence whose name does not occur in the
                // second, using a left outer join on PermissionName.
                Func<IEnumerable<SecurityPermission>, IEnumerable<SecurityPermission>, IEnumerable<SecurityPermission>> funcPerformDiff =
                    delegate(IEnumerable<SecurityPermission> left, IEnumerable<SecurityPermission> rigth)
                    {
                        return from x in left
                                   join y in rigth on x.PermissionName equals y.PermissionName into rightColl
                                   from y in rightColl.DefaultIfEmpty()
                                   where y == null
                                   select x;
                    };

                // The role passed in is taken as the complete desired permission set. For example,
                // stored {A, B} and requested {B, C}: A is removed here and C is added below,
                // while B is left untouched.
                foreach (SecurityPermission permission in funcPerformDiff(result.Permissions, role.Permissions))
                {
                    result = this.Repository.RemoveRolePermission(result, permission);
                }

                // This diff is computed against result after the removals, so only names missing
                // from the stored role are added.
                foreach (SecurityPermission permission in funcPerformDiff(role.Permissions, result.Permissions))
                {
                    result = this.Repository.AddRolePermission(result, permission);
                }

                tran.Commit();
            }

            return result;
        }

        /// <summary>
        /// Because this is an iterator method, the null check and the repository reads run only
        /// when enumeration starts, not when the method is called.
        /// </summary>
        public virtual IEnumerable<SecurityRoleAssignment> ListUserRoleAssigments(MembershipUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            var principals = DeployPrincipalByUser(user);
            // Assignments of every principal are flattened and materialized before yielding.
            IEnumerable<SecurityRoleAssignment> ret = principals.SelectMany(x => this.Repository.ListUserSecurityRoleAssignments(x)).ToArray();

            foreach (var r in ret)
            {
                yield return r;
            }
        }

        public virtual void CreateUserRoleAssignments(SecurityRoleAssignment assignment)
        {
            if (assignment == null)
            {
                throw new ArgumentNullException("assignment");
            }

            this.Repository.InsertSecurityRoleAssignments(assignment);
        }

        public virtual void RemoveUserRoleAssignments(SecurityRoleAssignment assignment)
        {
            if (assignment == null)
            {
                throw new ArgumentNullException("assignment");
            }

            this.Repository.RemoveSecurityRoleAssignments(assignment);
        }

        /// <summary>
        /// A role that still has any assignment cannot be deleted; the repository is asked before
        /// anything is removed.
        /// </summary>
        public void DeleteRole(string roleName)
        {
            if (this.Repository.RoleHaveAssignments(roleName))
            {
                throw new OperationCanceledException("role have assignments");
            }

            if (roleName == null)
            {
                throw new OperationCanceledException("role not found");
            }

            this.Repository.DeleteRole(roleName);
        }

        public IEnumerable<SecurityRole> GetAllRegisteredRoles()
        {
            return this.Repository.ListAllRegisteredRoles();
        }

        /// <summary>
        /// Yields exactly one principal by default; CheckPermission requires every principal
        /// returned here to pass, so overrides that return more make checks stricter.
        /// </summary>
        public virtual IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user)
        {
            return new[] { GetPrincipalByUser(user) };
        }

        public virtual Principal GetPrincipalByUser(MembershipUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            var currentContact = CustomerContext.Current.GetContactForUser(user);

            // Resolving a principal has a side effect: a user without a contact gets a new contact
            // saved to storage.
            if (currentContact == null)
            {
                currentContact = CustomerContact.CreateInstance(user);
                currentContact.SaveChanges();
            }

            // The principal identity is the contact's primary key as a string, which is what owner
            // checks compare against.
            return Principal.CreateInstance(currentContact.PrimaryKeyId.Value.ToString());
        }

        public bool PermissionCheckEnable
        {
            get
            {
                return SecurityConfigurationSection.Instance.EnablePermissions;
            }
        }

        public bool CheckPermission(MembershipUser user, string permission, object securityObj)
        {
            if (user == null)
            {
                throw new ArgumentNullException("user");
            }

            // A scope that is not a CustomerSecurityScope becomes null here, leaving only global
            // and owner-only assignments to decide.
            var scope = GetScopeFromSecurityObject(securityObj) as CustomerSecurityScope;
            var owner = GetOwnerFromFromSecurityObject(securityObj);

            var principals = DeployPrincipalByUser(user);

            // All returns true for an empty sequence, so an override yielding no principals grants
            // every permission.
            return principals.All((x) => InnerCheckPermission(x, permission, scope, owner));
        }

        private void InstallAdminRoles()
        {
            if (!_mdNeedInstall)
            {
                return;
            }

            MembershipUser adminUser = null;

            try
            {
                // Looking up the built-in admin account; if the membership provider throws
                // ProviderException, seeding is skipped for the rest of the process.
                adminUser = Membership.GetUser("admin"); //initialize role and assignments for admin
            }
            catch (ProviderException)
            {
                _mdNeedInstall = false;
                return;
            }

            if (adminUser != null)
            {
                // Each of these four roles is created without permissions if missing, then
                // assigned globally to the admin principals unless already assigned.
                foreach (var roleName in new[] { AppRoles.AdminRole, AppRoles.EveryoneRole, AppRoles.ManagerUserRole, AppRoles.RegisteredRole })
                {
                    var role = GetRoleByName(roleName);
                    if (role == null)
                    {
                        role = CreateRole(roleName, null);
                    }

                    if (!HasUserGlobalRole(adminUser, role.RoleName))
                    {
                        foreach (var principal in DeployPrincipalByUser(adminUser))
                        {
                            var assignment = new GlobalRoleAssignment(principal, role.RoleName);
                            CreateUserRoleAssignments(assignment);
                        }
                    }
                }

                // we must create default contact for admin user
                var adminContact = CustomerContext.Current.GetContactForUser(adminUser);

                if (adminContact == null)
                {
                    adminContact = CustomerContact.CreateInstance(adminUser);
                    adminContact.SaveChanges();
                }
            }

            // Reached also when no admin user exists, so seeding is not retried later in the
            // process.
            _mdNeedInstall = false;
        }

        private bool RoleAssignmentHavePermission(IEnumerable<SecurityRoleAssignment> assignments, SecurityPermission permission)
        {
            // Each assignment's role is loaded by name and its Permissions checked with Contains;
            // true if any role grants the permission.
            return assignments.Select(assign => GetRoleByName(assign.RoleName)).Any(role => role.Permissions.Contains(permission));
        }

        /// <summary>
        /// Checks one principal. Example: a user with a DoNotAllowInherit role granting the
        /// permission on parent P, asking about child C, is refused in the ancestor walk, while an
        /// AllowInherit role on P with nothing blocking at P grants it.
        /// </summary>
        private bool InnerCheckPermission(Principal principal, string perm, CustomerSecurityScope scope, Principal owner)
        {
            if (perm == null)
            {
                throw new ArgumentNullException("perm");
            }

            bool ret = false;

            // The permission name is trimmed, so surrounding whitespace does not affect matching.
            var permission = new SecurityPermission(perm.Trim());
            var assigments = Repository.ListUserSecurityRoleAssignments(principal);

            var scopeAssigments = assigments.Where(x => x is ScopeRoleAssignment);
            var globalAssigments = assigments.Where(x => x is GlobalRoleAssignment);
            var ownerAssigments = assigments.Where(x => x is OnlyForOwnerRoleAssignment);

            //unset
            var unsetAssigs = scopeAssigments.Where(x => x.CheckMode.Value == SecurityCheckMode.UnsetRole);

            //allow inherit
            var allowInheritAssigs = scopeAssigments.Where(x => x.CheckMode.Value == SecurityCheckMode.AllowInheritRole);

            //do not allow inherit
            var doNotAllowInheritAssigns = scopeAssigments.Where(x => x.CheckMode.Value == SecurityCheckMode.DoNotAllowInheritRole);

            var curAssigment = globalAssigments;

            if (scope != null)
            {
                // An Unset assignment on the exact scope denies outright, before global
                // assignments are looked at.
                if (RoleAssignmentHavePermission(unsetAssigs.Where(x => x.Scope.Equals(scope)), permission))
                { // check if current assigment have unset permissions
                    return false;
                }

                // On the exact scope both AllowInherit and DoNotAllowInherit assignments count,
                // together with all global ones.
                curAssigment = curAssigment.Concat(allowInheritAssigs.Where(x => x.Scope.Equals(scope)));
                curAssigment = curAssigment.Concat(doNotAllowInheritAssigns.Where(x => x.Scope.Equals(scope)));
            }

            ret = RoleAssignmentHavePermission(curAssigment, permission);

            //check if has permission in anchestors scope (only for assignments marked as AllowInherit)
            while (scope != null && ret == false)
            {
                // Moves one level up per pass; the loop ends at the root, where GetParent returns
                // null, or as soon as a grant is found.
                scope = scope.GetParent() as CustomerSecurityScope;

                if (scope != null)
                {
                    var localAssigSuccess = allowInheritAssigs.Where(x => x.Scope.Equals(scope));
                    var localAssigments = doNotAllowInheritAssigns.Where(x => x.Scope.Equals(scope));
                    var unsetAssigments = unsetAssigs.Where(x => x.Scope.Equals(scope));

                    var totalLocal = localAssigments.Concat(unsetAssigments);
                    
                    // check if current assigment have unset permissions, stop check anchestors
                    if (RoleAssignmentHavePermission(totalLocal, permission))
                    { 
                        // At an ancestor, DoNotAllowInherit and Unset assignments that carry the
                        // permission both block inheritance and end the walk with a denial.
                        ret = false;
                        break;
                    }

                    // Only AllowInherit assignments on the ancestor can grant.
                    ret = RoleAssignmentHavePermission(localAssigSuccess, permission);
                }
            }

            //check if has permission for scope owner
            if (ret == false && owner != null)
            {
                // Owner-only roles are tried last and only when an owner is known; having the
                // permission is not enough, the principal must also be the owner.
                if ((ret = RoleAssignmentHavePermission(ownerAssigments, permission)))
                {
                    ret = principal.Identity == owner.Identity;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets the scope from security object.
        /// </summary>
        /// <param name="securityObj">The security obj.</param>
        protected virtual SecurityScope GetScopeFromSecurityObject(object securityObj)
        {
            SecurityScope scope = null;

            // Organizations are wrapped in a scope keyed by their primary key; other objects that
            // are not scopes yield null.
            if (securityObj is Organization)
            {
                scope = new CustomerSecurityScope(((Organization)securityObj).PrimaryKeyId.Value);
            }
            else if (securityObj is SecurityScope)
            {
                scope = securityObj as SecurityScope;
            }

            return scope;
        }

        /// <summary>
        /// Gets the owner from from security object.
        /// </summary>
        /// <param name="securityObj">The security obj.</param>
        protected virtual Principal GetOwnerFromFromSecurityObject(object securityObj)
        {
            Principal owner = null;

            //localSecurityObj is CustomerSecurityScope
            var localSecurityObj = securityObj as CustomerSecurityScope;
            // An owner is found only on a CustomerSecurityScope whose Owner is set; organizations
            // passed directly never carry one.
            if (localSecurityObj != null && localSecurityObj.Owner != null)
            {
                owner = Principal.CreateInstance(localSecurityObj.Owner);
            }

            return owner;
        }

        private bool HasUserGlobalRole(MembershipUser user, string roleName)
        {
            var ret = false;

            foreach (var principal in DeployPrincipalByUser(user))
            {
                // True as soon as any principal of the user has a global assignment whose role
                // name matches exactly.
                var assignments = Repository.ListUserSecurityRoleAssignments(principal)
                                            .Where(x => x is GlobalRoleAssignment && x.RoleName == roleName);

                if (assignments.Count() > 0)
                {
                    ret = true;
                    break;
                }
            }

            return ret;
        }
    }
}
