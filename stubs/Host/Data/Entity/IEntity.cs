// Stands in for the CMS host framework: an entity known by a unique ID.
using System;

namespace EPiServer.Data.Entity
{
    public interface IEntity
    {
        Guid UniqueID { get; }
    }
}
