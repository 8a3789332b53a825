// Stands in for the CMS host framework: a criterion on a tag.
using System;
using EPiServer.Common.Tags;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class TagCriterion : CriterionBase
    {
        public StringCriterion Name
        {
            get { return GetParameterValue<StringCriterion>("Name"); }
            set { SetCriterion("Name", value); }
        }

        internal bool IsMatch(Tag tag)
        {
            return tag != null && (Name == null || Name.IsMatch(tag.Name));
        }
    }
}
