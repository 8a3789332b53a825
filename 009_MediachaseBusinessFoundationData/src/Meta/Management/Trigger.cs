using System;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Describes one trigger on a meta class: the object states that fire it and the condition and
	/// action names looked up in TriggerManager. Instances are stored as an array in the meta class
	/// attributes.
	/// </summary>
	[Serializable]
	public class Trigger
	{
		#region Private Members
		private string _name = string.Empty;
        private string _description = string.Empty;
		/// <summary>
		/// A trigger built with the default constructor fires on create, update and delete alike.
		/// </summary>
		private bool _create = true;
		private bool _update = true;
		private bool _delete = true;
        private string _conditionName = string.Empty;
        private string _actionName = string.Empty;
		/// <summary>
		/// Parameter values are kept as strings and converted by position to the parameter types of
		/// the method when it is invoked.
		/// </summary>
		private List<string> _actionInParams = new List<string>();
		private List<string> _conditionInParams = new List<string>();
		#endregion

		#region Trigger
		/// <summary>
		/// Initializes a new instance of the <see cref="Trigger"/> class.
		/// </summary>
		public Trigger()
		{

		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Trigger"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="create">if set to <c>true</c> [create].</param>
        /// <param name="update">if set to <c>true</c> [update].</param>
        /// <param name="delete">if set to <c>true</c> [delete].</param>
        /// <param name="conditionName">Name of the condition.</param>
        /// <param name="actionName">Name of the action.</param>
        public Trigger(string name, string description, bool create, bool update, bool delete, string conditionName, string actionName)
		{
            _name = name;
            _description = description;
			_create = create;
            _update = update;
            _delete = delete;
            _conditionName = conditionName;
            _actionName = actionName;
		}
		#endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            set
            {
                _name = value;
            }
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            set
            {
                _description = value;
            }
            get
            {
                return _description;
            }
        }

		/// <summary>
		/// Gets or sets a value indicating whether [create].
		/// </summary>
		/// <value><c>true</c> if [create]; otherwise, <c>false</c>.</value>
		public bool Create
		{
			set
			{
				_create = value;
			}
			get
			{
				return _create;
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether [update].
		/// </summary>
		/// <value><c>true</c> if [update]; otherwise, <c>false</c>.</value>
		public bool Update
		{
			set
			{
				_update = value;
			}
			get
			{
				return _update;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [delete].
		/// </summary>
		/// <value><c>true</c> if [delete]; otherwise, <c>false</c>.</value>
		public bool Delete
		{
			set
			{
				_delete = value;
			}
			get
			{
				return _delete;
			}
		}

        /// <summary>
        /// Gets or sets the name of the condition.
        /// </summary>
        /// <value>The name of the condition.</value>
        public string ConditionName
        {
            set
            {
                _conditionName = value;
            }
            get
            {
                return _conditionName;
            }
        }

        /// <summary>
        /// Gets the condition method.
        /// </summary>
        public TriggerMethodInfo GetConditionMethod()
        {
            // Returns null when no condition with this name has been loaded.
            return TriggerManager.GetConditionMethod(this.ConditionName);
        }

		/// <summary>
		/// Gets or sets the condition in parameters.
		/// </summary>
		/// <value>The condition in parameters.</value>
		public List<string> ConditionInParameters
		{
			get
			{
				return _conditionInParams;
			}
			set
			{
				_conditionInParams = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the action.
		/// </summary>
		/// <value>The name of the action.</value>
		public string ActionName
		{
			set
			{
				_actionName = value;
			}
			get
			{
				return _actionName;
			}
		}

		/// <summary>
		/// Gets the action method.
		/// </summary>
		public TriggerMethodInfo GetActionMethod()
		{
			// Returns null when no action with this name has been loaded.
			return TriggerManager.GetActionMethod(this.ActionName);
		}

		/// <summary>
		/// Gets or sets the action in parameters.
		/// </summary>
		/// <value>The action in parameters.</value>
		public List<string> ActionInParameters
		{
			get
			{
				return _actionInParams;
			}
			set
			{
				_actionInParams = value;
			}
		}
		#endregion
	}

}
