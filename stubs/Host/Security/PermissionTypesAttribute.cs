// Stands in for the CMS host framework: marks a class whose static PermissionType fields are permissions.
using System;

namespace EPiServer.Security
{
    /// <summary>
    /// Marks a class whose public static <see cref="PermissionType"/> fields are listed by <see cref="EPiServer.DataAbstraction.PermissionTypeRepository"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PermissionTypesAttribute : Attribute
    {
    }
}
