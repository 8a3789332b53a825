using Mediachase.Commerce.Security.Configuration;
using System;
using System.Collections.Generic;
using System.Configuration.Provider;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using System.Web.Profile;
using System.Web.Security;
using System.Security.Principal;
using System.Threading;
using System.Reflection;
using Mediachase.Commerce.Core;
using System.Text.RegularExpressions;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Customers;
using EPiServer.Security;
using Mediachase.Commerce.Customers.Profile;
using Mediachase.Commerce.Security.Internal;

namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// Provides access to the configured security provider and user related helpers.
    /// <example>SecurityContext.Current.User</example>
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Hybrid)]
    public class SecurityContext
    {
        /// <summary>
        /// Wraps static platform and configuration access, so the internal constructor can be given
        /// a substitute environment.
        /// </summary>
        private class SecurityContextEnvironment : ISecurityContextEnvironment
        {
            /// <summary>
            /// Shared and stateless: every member reads the live value on each access.
            /// </summary>
            public static readonly SecurityContextEnvironment Instance = new SecurityContextEnvironment();

            public bool HostingEnvironment_IsHosted
            {
                get
                {
                    return HostingEnvironment.IsHosted;
                }
            }

            public bool HttpContext_Current_IsNull
            {
                get
                {
                    return HttpContext.Current == null;
                }
            }

            public IPrincipal HttpContext_Current_User
            {
                get
                {
                    // Throws when there is no current request. HttpContext_Current_IsNull can test
                    // for that beforehand.
                    return HttpContext.Current.User;
                }
            }

            public IPrincipal Thread_CurrentPrincipal
            {
                get
                {
                    return Thread.CurrentPrincipal;   
                }
            }

            public TimeSpan SecurityConfigurationSection_Instance_Cache_UserTimeout
            {
                get
                {
                    // SecurityOptions is resolved from the service locator on every read, so the
                    // value is not fixed at construction.
                    return ServiceLocator.Current.GetInstance<SecurityOptions>().GetUserCacheExpiration();
                }
            }

            public bool SecurityConfigurationSection_Instance_EnableSecurityScope
            {
                get
                {
                    return SecurityConfigurationSection.Instance.EnableSecurityScope;
                }
            }

            public string AppRoles_AdminRole
            {
                get
                {
                    return AppRoles.AdminRole;
                }
            }

            public MembershipUser Membership_GetUser()
            {
                return Membership.GetUser();
            }

            public string SecurityCache_CreateCacheKey(params string[] keys)
            {
                return SecurityCache.CreateCacheKey(keys);
            }

            public T SecurityCache_ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class
            {
                return SecurityCache.ReadThrough<T>(key, masterKeys, timeout, load);
            }
        }

        internal interface ISecurityContextEnvironment
        {
            bool HostingEnvironment_IsHosted
            {
                get;
            }

            bool HttpContext_Current_IsNull
            {
                get;
            }

            IPrincipal HttpContext_Current_User
            {
                get;
            }

            IPrincipal Thread_CurrentPrincipal
            {
                get;
            }

            TimeSpan SecurityConfigurationSection_Instance_Cache_UserTimeout
            {
                get;
            }

            bool SecurityConfigurationSection_Instance_EnableSecurityScope
            {
                get;
            }

            string AppRoles_AdminRole
            {
                get;
            }

            MembershipUser Membership_GetUser();

            string SecurityCache_CreateCacheKey(params string[] keys);

            T SecurityCache_ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class;
        }

        #region Public Static Properties

        /// <summary>
        /// Gets the current security context.
        /// </summary>
        /// <value>The current security context.</value>
        public static SecurityContext Current
        {
            get
            {
                SecurityContext candidate = ServiceLocator.Current.GetInstance<SecurityContext>();
                // Calls are forwarded only one level: the assigned context's own override is not
                // consulted. Setting Current to null restores the service-located instance.
                return candidate._assignedSecurityContext ?? candidate;
            }
            set
            {
                // The override is stored on the located instance, so it lasts only as long as that
                // instance in its hybrid scope.
                var instance = ServiceLocator.Current.GetInstance<SecurityContext>();
                instance._assignedSecurityContext = value;
            }
        }

        /// <summary>
        /// Gets the current user profile.
        /// </summary>
        /// <value>The current user profile.</value>
        public ProfileBase CurrentUserProfile
        {
            get
            {
                return GetCurrentUserProfile();
            }
        }
        #endregion

        readonly ISecurityContextEnvironment _env;
        readonly ISecurityProvider _securityProvider;

        /// <summary>
        /// The name used for an unauthenticated user.
        /// </summary>
        public static readonly string Anonymous = "Anonymous";

        /// <summary>
        /// The SecurityContext instance to forward all calls to.
        /// </summary>
        SecurityContext _assignedSecurityContext;

        /// <summary>
        /// The same provider object is exposed here and by SecurityManagerInstance, each through a
        /// different interface.
        /// </summary>
        public ISecurityCheck SecurityCheckInstance
        {
            get
            {
                return _securityProvider;
            }
        }

        public IRoleManagement SecurityManagerInstance
        {
            get
            {
                return _securityProvider;
            }
        }

        public bool IsPermissionCheckEnable
        {
            get
            {
                return _securityProvider.PermissionCheckEnable;
            }
        }

        /// <summary>
        /// Read from the configuration section, not from the provider.
        /// </summary>
        public bool IsSecurityScopeEnable
        {
            get
            {
                return _env.SecurityConfigurationSection_Instance_EnableSecurityScope;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityContext"/> class.
        /// </summary>
        public SecurityContext(ISecurityProvider securityProvider)
            : this(SecurityContextEnvironment.Instance, securityProvider)
        {
        }

        /// <summary>
        /// The extra arguments in these obsolete overloads are ignored. All constructors end up
        /// with the default environment.
        /// </summary>
        [Obsolete("Use SecurityContext.ctor(ISecurityProvider). Will remain at least until November 2018.")]
        public SecurityContext(ISecurityProvider securityProvider, CustomerContext customerContext, IUserImpersonation userImpersonation)
            : this(SecurityContextEnvironment.Instance, securityProvider)
        { }

        [Obsolete("Use SecurityContext.ctor(ISecurityProvider). Will remain at least until July 2018.")]
        public SecurityContext(ISecurityProvider securityProvider, CustomerContext customerContext, SecurityRole everyoneRole)
            : this(SecurityContextEnvironment.Instance, securityProvider)
        { }

        [Obsolete("Use SecurityContext.ctor(ISecurityProvider). Will remain at least until July 2018.")]
        public SecurityContext(ISecurityProvider securityProvider, SecurityEntityProvider securityEntityProvider, PermissionService permissionService, SecurityRole everyoneRole)
            : this(SecurityContextEnvironment.Instance, securityProvider)
        { }

        internal SecurityContext(ISecurityContextEnvironment environment, ISecurityProvider securityProvider)
        {
            _env = environment;

            _securityProvider = securityProvider;
            // Null means this instance answers calls itself instead of forwarding them.
            _assignedSecurityContext = null;
        }

        #region Public Methods
        /// <summary>
        /// Gets the user profile by user provider key.
        /// </summary>
        /// <param name="userProviderKey">The user provider key.</param>
        /// <returns>UserProfile.</returns>
        public ProfileBase GetProfileByUserProviderKey(Guid userProviderKey)
        {
            // Returns null when no membership user has this key. The profile is created for the
            // user name found in the profile store, or for the membership user name when no
            // profile is stored yet, with isAuthenticated set to false.
            return Membership.GetUser(userProviderKey) is MembershipUser membershipUser
                    ? ProfileBase.Create(ProfileManager.FindProfilesByUserName(ProfileAuthenticationOption.All, membershipUser.UserName)
                .Cast<ProfileInfo>()
                .FirstOrDefault()
                ?.UserName ?? membershipUser.UserName, false) : null;
        }

        public void DeleteUserAndAllRelatedData(MembershipUser user)
        {
            // Only ProviderException is swallowed. A null user or any other exception still
            // propagates.
            try
            {
                // The second argument also deletes the user's related membership data, such as
                // roles and profile.
                Membership.DeleteUser(user.UserName, true);
            }
            catch (ProviderException)
            {
                //allow to fail delete silently, backward compatible for our code using DeleteUserAndAllRelatedData
                //some security provider may need to implement this method when latest security framework is used
                //we do not want to load provider instance when SecurityContext.Current is accssed.
            }
        }

        public IEnumerable<Principal> DeployPrincipalByUser(MembershipUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            return _securityProvider.DeployPrincipalByUser(user);
        }

        public Principal GetPrincipalByUser(MembershipUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            return _securityProvider.GetPrincipalByUser(user);
        }

        public static UserPasswordValidationResult ValidateMembershipUserPassword(string password)
        {
            UserPasswordValidationResult result;
            // The rules are checked in a fixed order, and the first failing rule is returned. With
            // a minimum length of 7 and one required non-alphanumeric character, "abc" gives
            // MinRequiredPasswordLength and "abcdefg" gives MinRequiredNonAlphanumericCharacters.
            // A null password throws NullReferenceException.
            if (password.Length < Membership.MinRequiredPasswordLength)
            {
                result = UserPasswordValidationResult.MinRequiredPasswordLength;
            }
            else if (password.Count(c => !char.IsLetterOrDigit(c)) < Membership.MinRequiredNonAlphanumericCharacters)
            {
                result = UserPasswordValidationResult.MinRequiredNonAlphanumericCharacters;
            }
            else if (!string.IsNullOrEmpty(Membership.PasswordStrengthRegularExpression) && !Regex.IsMatch(password, Membership.PasswordStrengthRegularExpression))
            {
                result = UserPasswordValidationResult.PasswordStrengthRegularExpression;
            }
            else
            {
                result = UserPasswordValidationResult.PasswordOk;
            }
            return result;
        }
        #endregion

        #region Methods for Unit Testing

        internal static Func<ISecurityProvider> GetConfiguredSecurityProviderConstructor(string providerName)
        {
            // A null name falls back to the configured default provider. Names are compared
            // ordinally, so case must match exactly.
            string effectiveProviderName = providerName ?? SecurityConfigurationSection.Instance.DefaultProviderName;
            var candidates = SecurityConfigurationSection.Instance.Providers.Cast<SecurityProviderElement>().Where(el => string.Equals(el.Name, effectiveProviderName, StringComparison.Ordinal)).ToList();
            // Exactly one matching element is required. Both zero and duplicate matches are
            // configuration errors.
            if (candidates.Count != 1)
            {
                throw new Exception(candidates.Count == 0
                    ? $"No security provider element with name \"{effectiveProviderName}\" was found."
                    : $"Multiple security provider elements with name \"{effectiveProviderName}\" were found.");
            }

            // This overload returns null for a type it cannot load. IsAssignableFrom(null) is
            // false, so a null type reaches the final else branch.
            Type providerType = Type.GetType(candidates[0].Type);
            if (typeof(ISecurityProvider).IsAssignableFrom(providerType))
            {
                // A factory is returned rather than an instance, so the provider is constructed
                // only when it is invoked, and a new instance is built on each call.
                return () => (ISecurityProvider)Activator.CreateInstance(providerType);
            }
            else if (typeof(ISecurityCheck).IsAssignableFrom(providerType) && typeof(IRoleManagement).IsAssignableFrom(providerType))
            {
                // Types that implement both older interfaces but not ISecurityProvider are adapted
                // through SecurityProviderUpgradeProxy.
                return () => new SecurityProviderUpgradeProxy(Activator.CreateInstance(providerType));
            }
            else
            {
                throw new Exception(providerType == null
                    ? $"The security provider type \"{candidates[0].Type}\" could not be loaded."
                    : $"The security provider type \"{candidates[0].Type}\" does not implement {typeof(ISecurityProvider).FullName}, nor does it implement both {nameof(ISecurityCheck)} and {nameof(IRoleManagement)}.");
            }
        }

        /// <summary>
        /// Gets the current user profile.
        /// </summary>
        /// <returns></returns>
        ProfileBase GetCurrentUserProfile()
        {
            // Must run inside an HTTP request, because HttpContext.Current is dereferenced
            // directly. Returns null when the profile is not a ProfileBase.
            if (HttpContext.Current.Profile is ProfileBase profile)
            {
                return new CustomerProfileWrapper(profile);
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Gets the membership user of the current request, or null when nobody is signed in.
        /// </summary>
        public MembershipUser CurrentUser
        {
            get { return _env.Membership_GetUser(); }
        }

        /// <summary>
        /// Gets the id of the current user: for a signed-in user, the id of his customer contact, as
        /// <see cref="CustomerContext.CurrentContactId"/> gives it; for a visitor who is not signed in, the anonymous id
        /// that System.Web's anonymous identification gives the request, or <see cref="Guid.Empty"/> without one.
        /// </summary>
        public Guid CurrentUserId
        {
            get
            {
                MembershipUser user = CurrentUser;
                if (user == null)
                {
                    return Guid.TryParse(HttpContext.Current?.Request.AnonymousID, out Guid anonymousId) ? anonymousId : Guid.Empty;
                }
                return CustomerContext.Current.CurrentContactId;
            }
        }

        /// <summary>
        /// Lists every role registered in the security provider.
        /// </summary>
        public IEnumerable<SecurityRole> GetAllRegisteredRoles()
        {
            return SecurityManagerInstance.GetAllRegisteredRoles();
        }

        /// <summary>
        /// Lists the role assignments of the user.
        /// </summary>
        public IEnumerable<SecurityRoleAssignment> ListAllUserRoleAssignments(MembershipUser user)
        {
            if (user == null)
            {
                throw new ArgumentNullException(nameof(user));
            }
            return SecurityManagerInstance.ListUserRoleAssigments(user);
        }

        /// <summary>
        /// Gives the user the role in every scope.
        /// </summary>
        public void AssignUserToGlobalRole(MembershipUser user, string roleName)
        {
            SecurityManagerInstance.CreateUserRoleAssignments(new GlobalRoleAssignment(GetPrincipalByUser(user), roleName));
        }

        /// <summary>
        /// Gets the key made unique to the current user, for values such as cookies kept per user.
        /// </summary>
        /// <param name="key">The key.</param>
        public string GetCurrentUserComplexKey(string key)
        {
            return key + "_" + CurrentUserId.ToString("N");
        }

        /// <summary>
        /// Gets the user name of the current user, or <see cref="Anonymous"/> when nobody is signed in.
        /// </summary>
        public string CurrentUserName
        {
            get
            {
                MembershipUser user = CurrentUser;
                return user != null ? user.UserName : Anonymous;
            }
        }
    }

    /// <summary>
    /// SecurityPermission providing identities for permissions. The intention here is to keep permission identities as string to decouple from consumer in case the identities are changed in the future.
    /// </summary>
    public class SecurityPermission : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityPermission"/> class.
        /// </summary>
        /// <param name="permissionName">Name of the permission.</param>
        public SecurityPermission(string permissionName)
        {
            PermissionName = permissionName;
        }

        /// <summary>
        /// Gets or sets the name of the permission.
        /// </summary>
        /// <value>The name of the permission.</value>
        public string PermissionName
        {
            get; set;
        }

        /// <summary>
        /// Returns true if the given object is equal to this security permission. 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A plain string equal to PermissionName also counts as equal. String == is ordinal
            // and case-sensitive.
            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(obj, this))
            {
                return true;
            }

            bool isEqual = false;

            SecurityPermission perm = obj as SecurityPermission;
            if (perm != null)
            {
                isEqual = (this.PermissionName == perm.PermissionName);
            }
            else
            {
                string str = obj as string;
                if (str != null)
                {
                    isEqual = (this.PermissionName == str);
                }
            }

            return isEqual;
        }


        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (this.PermissionName != null)
            {
                // The hash depends only on PermissionName, and a null name gives 0, which keeps it
                // consistent with Equals. Because the name is settable, changing it after
                // insertion into a hashed collection loses the entry.
                hashCode ^= this.PermissionName.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(SecurityPermission x, SecurityPermission y)
        {
            // object.Equals returns true when both are null and false when only one is. Otherwise
            // it calls x.Equals(y).
            return object.Equals(x, y);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(SecurityPermission x, SecurityPermission y)
        {
            return !object.Equals(x, y);
        }

        #region ICloneable Members
        /// <summary>
        /// Creats an identical copy of the current <c>SecurityPermission</c> instance.
        /// </summary>
        /// <returns>A new identical instance of <c>SecurityPermission</c>.</returns>
        public object Clone()
        {
            return new SecurityPermission(PermissionName);
        }
        #endregion
    }

    /// <summary>
    /// SecurityRole allows to put security boundary around role, without relationship with EPI role. User or principle assigned to a SecurityRole can perform some enabled action (permissions).
    /// </summary>
    public class SecurityRole : ICloneable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityRole"/> class.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        /// <param name="permissions">The permissions.</param>
        public SecurityRole(string roleName, IEnumerable<SecurityPermission> permissions)
        {
            RoleName = roleName;
            // The sequence is stored as given, not copied, so later changes to a caller's list
            // show through.
            Permissions = permissions;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityRole"/> class.
        /// </summary>
        /// <param name="roleName">Name of the role.</param>
        public SecurityRole(string roleName)
        {
            // Permissions keeps its default empty list.
            RoleName = roleName;
        }

        /// <summary>
        /// Gets or sets the name of the role.
        /// </summary>
        /// <value>The name of the role.</value>
        public string RoleName
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the permissions.
        /// </summary>
        /// <value>The permissions.</value>
        public IEnumerable<SecurityPermission> Permissions
        {
            get; set;
        } = new List<SecurityPermission>();

        /// <summary>
        /// Returns true if the given object is equal to this security role. 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (object.ReferenceEquals(obj, this))
            {
                return true;
            }

            bool isEqual = false;

            SecurityRole role = obj as SecurityRole;
            if (role != null)
            {
                // Equality needs the same name and the same permissions in the same order, each
                // compared by name. [A, B] does not equal [B, A].
                isEqual = (this.RoleName == role.RoleName && this.Permissions.SequenceEqual(role.Permissions));
            }
            return isEqual;
        }


        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            int hashCode = 0;

            if (this.RoleName != null)
            {
                // Only the name is hashed, so equal roles always share a hash. Roles with the same
                // name but different permissions collide, which is allowed.
                hashCode ^= this.RoleName.GetHashCode();
            }

            return hashCode;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(SecurityRole x, SecurityRole y)
        {
            return object.Equals(x, y);
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator !=(SecurityRole x, SecurityRole y)
        {
            return !object.Equals(x, y);
        }

        #region ICloneable Members
        /// <summary>
        /// Creats an identical copy of the current <c>SecurityRole</c> instance.
        /// </summary>
        /// <returns>A new identical instance of <c>SecurityRole</c>.</returns>
        public object Clone()
        {
            SecurityRole clonedRole = new SecurityRole(this.RoleName);

            // New permission objects are created and materialized into an array. The clone
            // therefore shares neither the permission objects nor the source sequence.
            clonedRole.Permissions = this.Permissions.Select(x => new SecurityPermission(x.PermissionName)).ToArray();

            return clonedRole;
        }
        #endregion
    }
}
