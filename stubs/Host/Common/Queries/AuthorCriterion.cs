// Stands in for the CMS host framework: a criterion on the author of an entity.
using System;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class AuthorCriterion : CriterionBase
    {
        public StringCriterion Name
        {
            get { return GetParameterValue<StringCriterion>("Name"); }
            set { SetCriterion("Name", value); }
        }

        public StringCriterion Email
        {
            get { return GetParameterValue<StringCriterion>("Email"); }
            set { SetCriterion("Email", value); }
        }

        internal bool IsMatch(IAuthor author)
        {
            if (author == null)
            {
                return false;
            }
            return (Name == null || Name.IsMatch(author.Name))
                && (Email == null || Email.IsMatch(author.Email));
        }
    }
}
