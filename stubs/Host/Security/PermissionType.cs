// Stands in for the CMS host framework: a named permission within a group.
using System;

namespace EPiServer.Security
{
    /// <summary>
    /// A permission identified by its group and name.
    /// </summary>
    public class PermissionType : IEquatable<PermissionType>
    {
        public PermissionType(string groupName, string name)
        {
            GroupName = groupName;
            Name = name;
        }

        public string GroupName { get; }

        public string Name { get; }

        public bool Equals(PermissionType other) =>
            other != null && string.Equals(GroupName, other.GroupName) && string.Equals(Name, other.Name);

        public override bool Equals(object obj) => Equals(obj as PermissionType);

        public override int GetHashCode() => ((GroupName ?? "").GetHashCode() * 397) ^ (Name ?? "").GetHashCode();

        public override string ToString() => GroupName + ":" + Name;
    }
}
