/*
 * Carries a delete operation that also says how dependent records are handled, storing the
 * eRelatedEntityDeleteMode as a named request parameter. Organization's delete methods build one
 * with Delete or Detach and pass it to BusinessManager.Execute.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Customers.Request
{
    /// <summary>
    /// DeleteEntityWithDependsRequest passed to ManagerBase object to perform deleting operation with removing or updating all depends objects
    /// </summary>
    public class DeleteEntityWithDependsRequest : DeleteRequest
    {
        public const string Delete_RelatedEntityMode = "Param_RelatedEntityMode";

        /// <summary>
        /// Defaults the mode to None.
        /// </summary>
        public DeleteEntityWithDependsRequest(EntityObject target)
			: this(target, eRelatedEntityDeleteMode.None)
		{
		}

		public DeleteEntityWithDependsRequest(EntityObject target, eRelatedEntityDeleteMode deleteMode)
			: base(target)
		{
			Parameters.Add(new RequestParameter(Delete_RelatedEntityMode, deleteMode));
		}

        public DeleteEntityWithDependsRequest(string metaClassName, PrimaryKeyId primaryKeyId, eRelatedEntityDeleteMode deleteMode)
            : base(metaClassName, primaryKeyId)
        {
            Parameters.Add(new RequestParameter(Delete_RelatedEntityMode, deleteMode));
        }

        public eRelatedEntityDeleteMode DeleteRelatedEntityMode
        {
            get
            {
                // Falls back to None when the parameter is absent.
                return Parameters.GetValue(Delete_RelatedEntityMode, eRelatedEntityDeleteMode.None);
            }
            set
            {
                // Adds the slot before assigning, since the indexer yields null for a missing
                // parameter and setting Value on null would throw.
                if (Parameters[Delete_RelatedEntityMode] == null)
                    Parameters.Add(new RequestParameter(Delete_RelatedEntityMode, eRelatedEntityDeleteMode.None));

                Parameters[Delete_RelatedEntityMode].Value = value;
            }
        }
    }
}
