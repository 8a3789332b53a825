using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Holds an object queued for triggers and the state it had when it was registered.
	/// </summary>
	public class TriggerParameter
	{
		#region Private Members
        private MetaObject _metaObject;
		private MetaObjectState _state;
		private Guid _tranId;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="TriggerParameter"/> class.
		/// </summary>
		public TriggerParameter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TriggerParameter"/> class.
		/// </summary>
		/// <param name="metaObject">The meta object.</param>
		public TriggerParameter(MetaObject metaObject)
		{
			_metaObject = metaObject;
			// The state is copied now because the object's state may change by the time the commit
			// callback runs.
			_state = metaObject.ObjectState;
		}

		#region Public Properties
		/// <summary>
		/// Gets or sets the meta object.
		/// </summary>
		/// <value>The meta object.</value>
        public MetaObject MetaObject
        {
            get { return _metaObject; }
            set { _metaObject = value; }
        }

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>The state.</value>
		public MetaObjectState State
		{
			get { return _state; }
			set { _state = value; }
		}

		/// <summary>
		/// Gets or sets the transaction id.
		/// </summary>
		/// <value>The transaction id.</value>
		public Guid TransactionId
		{
			get
			{
				return _tranId;
			}
			set
			{
				_tranId = value;
			}
		}
		#endregion
	}
}
