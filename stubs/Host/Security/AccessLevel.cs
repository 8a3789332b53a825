// Stands in for the CMS host framework: the access rights a principal may hold on content.
using System;

namespace EPiServer.Security
{
    [Flags]
    public enum AccessLevel
    {
        NoAccess = 0,
        Read = 1,
        Create = 2,
        Edit = 4,
        Delete = 8,
        Publish = 16,
        Administer = 32,
        FullAccess = Read | Create | Edit | Delete | Publish | Administer
    }
}
