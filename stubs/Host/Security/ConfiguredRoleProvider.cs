// Stands in for the CMS host framework's roles (its role providers and the virtual roles, such as "CmsEditors", that
// the CMS maps onto them): each attribute of the provider's entry in web.config (system.web/roleManager/providers)
// other than name, type and applicationName is a role, and its value names the role's users (comma-separated).
// Roles are not created, changed or deleted here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Security;

namespace EPiServer.Security
{
    public class ConfiguredRoleProvider : RoleProvider
    {
        private readonly Dictionary<string, string[]> _roles = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            ApplicationName = config?["applicationName"] ?? "/";
            config?.Remove("applicationName");
            foreach (string role in config?.AllKeys.Where(k => k != "name" && k != "type" && k != "description").ToArray() ?? new string[0])
            {
                _roles[role] = config[role].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(u => u.Trim()).ToArray();
                config.Remove(role);
            }
            base.Initialize(name, config);
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return GetUsersInRole(roleName).Contains(username, StringComparer.OrdinalIgnoreCase);
        }

        public override string[] GetRolesForUser(string username)
        {
            return _roles.Keys.Where(r => IsUserInRole(username, r)).ToArray();
        }

        public override bool RoleExists(string roleName)
        {
            return _roles.ContainsKey(roleName);
        }

        public override string[] GetUsersInRole(string roleName)
        {
            string[] users;
            return _roles.TryGetValue(roleName, out users) ? users : new string[0];
        }

        public override string[] GetAllRoles()
        {
            return _roles.Keys.ToArray();
        }

        public override string[] FindUsersInRole(string roleName, string usernameToMatch)
        {
            return GetUsersInRole(roleName).Where(u => u.IndexOf(usernameToMatch, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }

        public override void CreateRole(string roleName)
        {
            throw new NotSupportedException();
        }

        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole)
        {
            throw new NotSupportedException();
        }

        public override void AddUsersToRoles(string[] usernames, string[] roleNames)
        {
            throw new NotSupportedException();
        }

        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames)
        {
            throw new NotSupportedException();
        }
    }
}
