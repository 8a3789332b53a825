// Stands in for the CMS host framework: a reference from a community item to the entity it is about.
using System;
using EPiServer.Data.Entity;

namespace EPiServer.Common
{
    public class EntityReference
    {
        private readonly ICommunityEntity _entity;

        public EntityReference(ICommunityEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            _entity = entity;
        }

        public int ID
        {
            get { return _entity.ID; }
        }

        public IEntity GetEntity()
        {
            return _entity;
        }
    }
}
