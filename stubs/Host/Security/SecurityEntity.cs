// Stands in for the CMS host framework: a user or role that rights are given to.
using System;

namespace EPiServer.Security
{
    public class SecurityEntity : IEquatable<SecurityEntity>
    {
        public SecurityEntity(string name, SecurityEntityType entityType)
        {
            Name = name;
            EntityType = entityType;
        }

        public string Name { get; }

        public SecurityEntityType EntityType { get; }

        public bool Equals(SecurityEntity other) =>
            other != null && EntityType == other.EntityType && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object obj) => Equals(obj as SecurityEntity);

        public override int GetHashCode() => (Name ?? "").ToLowerInvariant().GetHashCode() ^ (int)EntityType;
    }
}
