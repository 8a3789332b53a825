// Stands in for the CMS host framework: a query for comments, built from criteria. Unset criteria
// do not restrict the result.
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Common.Queries;
using EPiServer.Common.Sorting;

namespace EPiServer.Common.Comments
{
    [Serializable]
    public class CommentQuery : QueryBase
    {
        public EntityStatusCriterion Status
        {
            get { return GetParameterValue<EntityStatusCriterion>("Status"); }
            set { SetCriterion("Status", value); }
        }

        public AuthorCriterion Author
        {
            get { return GetParameterValue<AuthorCriterion>("Author"); }
            set { SetCriterion("Author", value); }
        }

        public DateTimeCriterion Created
        {
            get { return GetParameterValue<DateTimeCriterion>("Created"); }
            set { SetCriterion("Created", value); }
        }

        public StringCriterion Header
        {
            get { return GetParameterValue<StringCriterion>("Header"); }
            set { SetCriterion("Header", value); }
        }

        public StringCriterion Body
        {
            get { return GetParameterValue<StringCriterion>("Body"); }
            set { SetCriterion("Body", value); }
        }

        public TagCollectionCriterion Tags
        {
            get { return GetParameterValue<TagCollectionCriterion>("Tags"); }
            set { SetCriterion("Tags", value); }
        }

        internal bool IsMatch(IComment comment)
        {
            return (Status == null || Status.IsMatch(comment.Status))
                && (Author == null || Author.IsMatch(comment.Author))
                && (Header == null || Header.IsMatch(comment.Header))
                && (Body == null || Body.IsMatch(comment.Body))
                && (Tags == null || Tags.IsMatch(comment.EntityTags));
        }

        /// <summary>
        /// Applies the sort orders; without any, comments come in the order they were added.
        /// </summary>
        internal IEnumerable<IComment> Sort(IEnumerable<IComment> comments)
        {
            IOrderedEnumerable<IComment> sorted = comments.OrderBy(c => 0);
            foreach (CriterionSortOrder order in OrderBy)
            {
                Func<IComment, IComparable> key = SortKey(order.Criterion.AssignedPropertyPath);
                sorted = order.SortingDirection == SortingDirection.Ascending ? sorted.ThenBy(key) : sorted.ThenByDescending(key);
            }
            return sorted.ThenBy(c => c.ID);
        }

        private static Func<IComment, IComparable> SortKey(string propertyPath)
        {
            switch (propertyPath)
            {
                case "Created": return c => c.Created;
                case "Header": return c => c.Header;
                case "Body": return c => c.Body;
                case "Status": return c => c.Status;
                default: throw new NotSupportedException("A comment query cannot sort on '" + propertyPath + "'.");
            }
        }
    }
}
