namespace Mediachase.BusinessFoundation.Data.Meta
{
	/// <summary>
	/// Represents a model class for rows in meta identifier tables.
	/// </summary>
	public class MetaIdentifierValue : IAggregatedValue, IChangeTracking
	{
		int _id;
		string _value;

		bool _isChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaIdentifierValue"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="value">The value.</param>
		public MetaIdentifierValue(int id, string value)
		{
			_id = id;
			_value = value;
		}

		/// <summary>
		/// Gets the handle.
		/// </summary>
		/// <value>The handle.</value>
		public int Handle
		{
			get { return _id; }
		}

		/// <summary>
		/// Gets or sets the value.
		/// </summary>
		/// <value>The value.</value>
		public string Value
		{
			get
			{
				return _value;
			}
			// Assigning through this setter does not set IsChanged; only IAggregatedValue.SetValue
			// marks the value as changed.
			set
			{
				_value = value;
			}
		}

		#region IAggregatedValue Members

		object IAggregatedValue.GetValue()
		{
			return _value;
		}

		/// <summary>
		/// Any set through this interface marks the value changed, even when the new value equals
		/// the old one.
		/// </summary>
		void IAggregatedValue.SetValue(object value)
		{
			_isChanged = true;
			// A non-string argument makes the cast throw after the changed flag is already set;
			// null is accepted and stored.
			_value = (string)value;
		}

		#endregion

		#region IChangeTracking Members

		/// <summary>
		/// Gets a value indicating whether changed.
		/// </summary>
		/// <value><c>true</c> if changed; otherwise, <c>false</c>.</value>
		public bool IsChanged
		{
			get { return _isChanged; }
		}

		/// <summary>
		/// Accepts the changes.
		/// </summary>
		public void AcceptChanges()
		{
			// Clears only the flag; the current value is kept as the new baseline.
			_isChanged = false;
		}
		#endregion
	}
}
