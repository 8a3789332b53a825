// Stands in for the CMS host framework: a criterion on the tags of an entity.
using System;
using EPiServer.Common.Tags;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class TagCollectionCriterion : CriterionBase
    {
        /// <summary>
        /// Tags the entity must carry.
        /// </summary>
        public MultipleEntityTagCriterion Containing
        {
            get { return GetParameterValue<MultipleEntityTagCriterion>("Containing"); }
            set { SetCriterion("Containing", value); }
        }

        internal bool IsMatch(EntityTagCollection entityTags)
        {
            return Containing == null || Containing.IsMatch(entityTags);
        }
    }
}
