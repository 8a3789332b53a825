// Stands in for the CMS host framework: several entity-tag criteria that must all be met.
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Common.Tags;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class MultipleEntityTagCriterion : CriterionBase
    {
        private readonly List<EntityTagCriterion> _tags = new List<EntityTagCriterion>();

        public void AddTag(EntityTagCriterion tag)
        {
            if (tag == null)
            {
                throw new ArgumentNullException("tag");
            }
            Adopt(tag, "Tag");
            _tags.Add(tag);
        }

        /// <summary>
        /// Every added criterion is met by some tag of the collection.
        /// </summary>
        internal bool IsMatch(EntityTagCollection entityTags)
        {
            return _tags.All(criterion => entityTags != null && entityTags.Any(criterion.IsMatch));
        }
    }
}
