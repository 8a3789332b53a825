using System;
using System.Collections;
using System.ComponentModel;
using Mediachase.BusinessFoundation.Data.Sql;
using Mediachase.BusinessFoundation.Data.Sql.Management;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Data.Provider;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
	/// Represents a property of a meta object.
	/// </summary>
	public class MetaObjectProperty : IChangeTracking
	{
		#region Fields
		private MetaObject _owner;

		private MetaField _metaType;
		private object _originalValue;
		private object _value;
		#endregion

		#region MetaObjectProperty(s)
		internal MetaObjectProperty (MetaObject owner, MetaField metaType)
		{
			_owner = owner;
			_metaType = metaType;
		}

		internal MetaObjectProperty (MetaObject owner, MetaField metaType, object value)
		{
			_owner = owner;
			_metaType = metaType;

			SetInnerValue (value);
		}
		#endregion

		/// <summary>
		/// Gets the MetaType.
		/// </summary>
		/// <value>The type of the meta.</value>
		public MetaField GetMetaType ()
		{
			return _metaType;
		}

		/// <summary>
		/// Gets the owner meta object.
		/// </summary>
		/// <value>The owner meta object.</value>
		public MetaObject OwnerMetaObject
		{
			get { return _owner; }
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return GetMetaType().Name; }
		}

        /// <summary>
		/// Gets the original value.
		/// </summary>
		/// <value>The original value.</value>
		public object OriginalValue
		{
			get
			{
				// The original value of an aggregated value is tracked by the value itself, so
				// asking for it here is not supported.
				if (_value is IAggregatedValue)
					throw new NotSupportedException ();
				return _originalValue;
			}
		}

        /// <summary>
        /// Sets the inner value.
        /// </summary>
        /// <param name="value">The value.</param>
		public void SetInnerValue (object value)
		{
			SetInnerValue(value, true);
		}

        /// <summary>
        /// Sets the inner value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="rewriteOriginalValue">if set to <c>true</c> [rewrite original value].</param>
		public void SetInnerValue (object value, bool rewriteOriginalValue)
		{
			// Database reads may hand a reference back as a raw int or Guid; wrapping it in a
			// PrimaryKeyId keeps later equality checks against PrimaryKeyId values consistent.
			if (GetMetaType().GetOriginalMetaType() != null && GetMetaType().GetOriginalMetaType().McDataType == McDataType.Reference)
			{
				//Fix for Reference values from db
				if (value is int)
					value = new PrimaryKeyId((int)value);
				else if (value is Guid)
					value = new PrimaryKeyId((Guid)value);
			}

			_value = value;

			// Passing false changes the current value but leaves the baseline untouched, so
			// IsChanged then reports true.
			if (rewriteOriginalValue)
				_originalValue = value;
		}

        /// <summary>
        /// Gets the inner value.
        /// </summary>
        /// <returns></returns>
        public object GetInnerValue()
        {
            return _value;
        }

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public T GetValue<T>()
		{
			return (T)Value;
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="defaultValue">The default value.</param>
		/// <returns></returns>
		public T GetValue<T>(T defaultValue)
		{
			if (Value == null)
				return defaultValue;

			return (T)Value;
		}

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="value">The value.</param>
		public void SetValue<T>(T value)
		{
			Value = value;
		}

		/// <summary>
		/// Gets and sets the property value.
		/// </summary>
		/// <value>The value.</value>
        public object Value
		{
			get
			{
				// A back reference has no stored value; it is a query for rows of another class
				// whose field points at this owner, and it yields an empty array while the owner
				// has no key.
				if (OwnerMetaObject != null && GetMetaType().GetMetaType().McDataType == McDataType.BackReference)
				{
					if (!OwnerMetaObject.PrimaryKeyId.HasValue)
						return new MetaObject[0];
					else
					{
						string metaClassName = (string)GetMetaType().Attributes["MetaClassName"];
						string metaFieldName = (string)GetMetaType().Attributes["MetaFieldName"];

						MetaClass mClass = DataContext.Current.MetaModel.MetaClasses[metaClassName];

						return MetaObject.List(mClass, FilterElement.EqualElement(mClass.Fields[metaFieldName].Name, OwnerMetaObject.PrimaryKeyId));
					}
				}
                else if (_value is IAggregatedValue)
                    return ((IAggregatedValue)_value).GetValue();

				return _value;
			}
			set
			{
				if (IsReadOnly)
					throw new InvalidOperationException ("The property is readonly.");

				if (value == null && !GetMetaType().IsNullable)
					throw new ArgumentNullException ("Value");

				// Setting an equal value is ignored, so dependent reloads do not run; this
				// compares before int or Guid values are wrapped, so a raw int equal to the stored
				// key is not treated as equal.
				if (object.Equals (_value, value))
					return;

				if (GetMetaType().GetOriginalMetaType().McDataType == McDataType.Reference)
				{
					if (value is int)
						value = new PrimaryKeyId((int)value);
					else if (value is Guid)
						value = new PrimaryKeyId((Guid)value);
				}

                // Aggregated values take the new value themselves, so the wrapper object held in
                // _value stays in place.
                if (_value is IAggregatedValue)
                    ((IAggregatedValue)_value).SetValue(value);
                else
                    _value = value;

				// After a reference or card value changes, the owner reloads the fields that
				// depend on it so they match the new value.
				switch (GetMetaType().GetOriginalMetaType().McDataType)
				{
					case McDataType.Reference:
						OwnerMetaObject.ReloadReferencedFields (this);
						break;

					case McDataType.Card:
						OwnerMetaObject.ReloadCard (this);
						break;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is readonly.
		/// </summary>
		/// <value></value>
		public bool IsReadOnly
		{
			get { return (GetMetaType().ReadOnly || IsReadOnlyLinked); }
		}

        /// <summary>
        /// Gets a value indicating whether this property is made read-only by a linked field.
        /// </summary>
		protected bool IsReadOnlyLinked
		{
			get
			{
				// Any link field on the owner's class that is marked read-only and lists this
				// property's name makes the property read-only.
				foreach (MetaField linkedField in OwnerMetaObject.GetMetaType().GetLinks())
				{
					if(linkedField.LinkInformation.LinkedFieldReadonly && linkedField.LinkInformation.LinkedFieldList.Contains(Name))
					{
						return true;
					}
				}
				return false;
			}
		}

        /// <summary>
        /// Gets a value indicating whether this instance is changed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is changed; otherwise, <c>false</c>.
        /// </value>
		public bool IsChanged
        {
			get
			{
				// Values that track their own changes answer for themselves, so the reference
				// comparison below never applies to them.
				if (_value is IChangeTracking)
					return ((IChangeTracking)_value).IsChanged;
				else if (OriginalValue is IList && Value is IList)
				{
					// Original value is a simple value or array for reference
					IList sourceListValue = (IList)OriginalValue;
					IList destListValue = (IList)Value;

					// Lists of equal length are compared element by element; lists of different
					// length fall through to Equals, which for two different list instances
					// reports a change.
					if (sourceListValue.Count == destListValue.Count)
					{
						for (int i = 0; i < sourceListValue.Count; i++)
						{
							if (!object.Equals(sourceListValue[i], destListValue[i]))
								return true;
						}
						return false;
					}
				}

				return !object.Equals (OriginalValue, Value);
			}
		}

        /// <summary>
        /// Accepts the changes.
        /// </summary>
		public void AcceptChanges ()
        {
			if (_value is IChangeTracking)
				((IChangeTracking)_value).AcceptChanges ();
			else
				_originalValue = _value;
		}

        /// <summary>
        /// Checks the unique value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="ownerMetaObjectPrimaryKeyId">The owner meta object primary key id.</param>
        /// <param name="value">The value.</param>
        /// <returns>true, if unique value, otherwise false</returns>
        public static bool CheckUniqueValue(MetaField field, PrimaryKeyId? ownerMetaObjectPrimaryKeyId, object value)
        {
            if (field == null)
                throw new ArgumentNullException("field");

            // Fields not marked IsUnique always pass; for unique fields a null value counts as a
            // value too, so only one row may hold null.
            if (field.Attributes.GetValue<bool>("IsUnique", false))
            {
                int count = 0;

                // An object that already exists excludes its own row, so saving it again with its
                // current value does not count as a duplicate.
                if (ownerMetaObjectPrimaryKeyId.HasValue)
                {
                    if (value == null)
                        count = MetaObject.GetTotalCount(field.MetaClass, FilterElement.IsNullElement (field.Name), FilterElement.NotEqualElement("PrimaryKeyId", ownerMetaObjectPrimaryKeyId.Value));
                    else
                        count = MetaObject.GetTotalCount(field.MetaClass, FilterElement.EqualElement (field.Name, value), FilterElement.NotEqualElement("PrimaryKeyId", ownerMetaObjectPrimaryKeyId.Value));
                }
                else
                {
                    if (value == null)
                        count = MetaObject.GetTotalCount(field.MetaClass, FilterElement.IsNullElement (field.Name));
                    else
                        count = MetaObject.GetTotalCount(field.MetaClass, FilterElement.EqualElement (field.Name, value));
                }

                // Any other matching row makes the value a duplicate; the check and the later save
                // are separate steps.
                return count == 0;
            }

            return true;
        }

        /// <summary>
        /// Checks the unique value.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <returns>true, if unique value, otherwise false</returns>
        public static bool CheckUniqueValue(MetaField field, object value)
        {
            return CheckUniqueValue(field, null, value);
        }

        /// <summary>
        /// Checks the unique value.
        /// </summary>
        /// <param name="property">The property.</param>
		/// <returns>true, if unique value, otherwise false</returns>
		public static bool CheckUniqueValue(MetaObjectProperty property)
        {
            if (property == null)
                throw new ArgumentNullException("property");

            return CheckUniqueValue(property.GetMetaType(), property.OwnerMetaObject.PrimaryKeyId, property.Value);
        }
    }
}
