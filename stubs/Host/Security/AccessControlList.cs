// Stands in for the CMS host framework: the access rights that users and roles hold on a content item.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace EPiServer.Security
{
    /// <summary>
    /// Maps users and roles to the access they are given. The role "Everyone" matches every principal.
    /// New content gives Everyone read access and Administrators full access.
    /// </summary>
    [Serializable]
    public class AccessControlList
    {
        public const string EveryoneRole = "Everyone";

        private readonly Dictionary<SecurityEntity, AccessLevel> _entries = new Dictionary<SecurityEntity, AccessLevel>();

        public AccessControlList()
        {
            _entries[new SecurityEntity(EveryoneRole, SecurityEntityType.Role)] = AccessLevel.Read;
            _entries[new SecurityEntity("Administrators", SecurityEntityType.Role)] = AccessLevel.FullAccess;
        }

        public IDictionary<SecurityEntity, AccessLevel> Entries => _entries;

        /// <summary>The access the principal holds through itself and its roles.</summary>
        public AccessLevel GetAccessLevel(IPrincipal principal)
        {
            var name = principal?.Identity?.Name;
            var level = AccessLevel.NoAccess;
            foreach (var entry in _entries)
            {
                var matches = entry.Key.EntityType == SecurityEntityType.Role
                    ? entry.Key.Name == EveryoneRole || (principal != null && principal.IsInRole(entry.Key.Name))
                    : !string.IsNullOrEmpty(name) && string.Equals(entry.Key.Name, name, StringComparison.OrdinalIgnoreCase);
                if (matches)
                {
                    level |= entry.Value;
                }
            }
            return level;
        }

        public bool HasAccess(IPrincipal principal, AccessLevel access) => (GetAccessLevel(principal) & access) == access;

        public AccessControlList Copy()
        {
            var copy = new AccessControlList();
            copy._entries.Clear();
            foreach (var entry in _entries)
            {
                copy._entries[entry.Key] = entry.Value;
            }
            return copy;
        }
    }
}
