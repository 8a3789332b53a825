// Stands in for the CMS host framework: a criterion on the moderation status.
using System;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class EntityStatusCriterion : CriterionBase
    {
        /// <summary>
        /// The statuses that match; several may be combined.
        /// </summary>
        public EntityStatus Value
        {
            get { return GetParameterValue<EntityStatus>("Value"); }
            set { SetParameterValue("Value", value); }
        }

        internal bool IsMatch(EntityStatus status)
        {
            return (Value & status) != 0;
        }
    }
}
