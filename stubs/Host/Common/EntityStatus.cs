// Stands in for the CMS host framework: the moderation status of a community entity.
using System;

namespace EPiServer.Common
{
    /// <summary>
    /// Moderation status; a flags value so a criterion can ask for several at once.
    /// </summary>
    [Flags]
    public enum EntityStatus
    {
        Approved = 1,
        Pending = 2
    }
}
