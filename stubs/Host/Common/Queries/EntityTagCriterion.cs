// Stands in for the CMS host framework: a criterion on one tag put on an entity.
using System;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class EntityTagCriterion : CriterionBase
    {
        public TagCriterion Tag
        {
            get { return GetParameterValue<TagCriterion>("Tag"); }
            set { SetCriterion("Tag", value); }
        }

        internal bool IsMatch(EntityTag entityTag)
        {
            return entityTag != null && (Tag == null || Tag.IsMatch(entityTag.Tag));
        }
    }
}
