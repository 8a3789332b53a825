/*
 * Marks a public static method as a trigger condition. TriggerManager registers it under Name,
 * unless the method also carries TriggerActionAttribute. If the method returns anything other than
 * a bool, the condition counts as false.
 */
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
	public class TriggerConditionAttribute : Attribute
	{
		#region TriggerConditionAttribute
		/// <param name="name">The name.</param>
        public TriggerConditionAttribute(string name)
            : this(name, string.Empty)
        {
		}

        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        public TriggerConditionAttribute(string name, string description)
		{
			this.Name = name;
            this.Description = description;
		}
	
		#endregion

        #region Public Properties
        /// <summary>
        /// This is the key that Trigger.ConditionName must equal; an empty ConditionName skips the
        /// lookup and passes.
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        public string Description
        {
            get;
            set;
        }
        #endregion
	}
}
