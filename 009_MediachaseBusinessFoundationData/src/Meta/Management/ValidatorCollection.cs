using System;
using System.Collections;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Represents validator collection used as data source for ValidatorsEditor Control.
    /// </summary>
	[Serializable]
	public class ValidatorCollection : CollectionBase, IChangeTracking
	{
        /// <summary>
        /// Tracks structural changes; IsChanged also reports a change inside any contained
        /// validator.
        /// </summary>
        private bool _isChanged = false;
      
      /// <summary>
      /// Initializes a new instance of the ValidatorCollection class.
      /// </summary>
		public ValidatorCollection()
		  : base()
		{
		}

      private MetaObjectPropertyCollection _properties;

      /// <summary>
      /// Initializes a new instance holding the live validators of a meta object; each field
      /// validator added validates the properties given.
      /// </summary>
      /// <param name="properties">The properties of the meta object.</param>
		public ValidatorCollection(MetaObjectPropertyCollection properties)
		  : base()
		{
			_properties = properties;
		}

      /// <summary>
      /// Adds a live validator to the end; a field validator gets the properties to validate.
      /// </summary>
      /// <param name="validator">The validator.</param>
      public int Add(IValidator validator)
      {
          IFieldValidator fieldValidator = validator as IFieldValidator;
          if (fieldValidator != null)
              fieldValidator.ObjectToValidate = _properties;
          return this.List.Add(validator);
      }

        /// <summary>
        /// Inserts a Validator at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which Validator should be inserted.</param>
        /// <param name="validator">Validator.</param>
		public void Insert(int index, Validator validator)
		{
			this.List.Insert(index, validator);
		}

      /// <summary>
      /// Adds a Validator to the end.
      /// </summary>
      /// <param name="validator">Validator.</param>
      public int Add(Validator validator)
      {
          return this.List.Add(validator);
      }

      /// <summary>
      /// Adds all validators from another collection.
      /// </summary>
      /// <param name="validators">ValidatorCollection.</param>
      public void Add(ValidatorCollection validators)
      {
          foreach (Validator validator in validators)
              this.Add(validator);
      }

      /// <summary>
      /// Removes a Validator.
      /// </summary>
      /// <param name="validator">Validator.</param>
		public void Remove(Validator validator)
		{
			this.List.Remove(validator);
		}

        #region SetChanged

        private void SetChanged()
        {
            _isChanged = true;
        }

        /// <summary>
        /// These overrides flag the collection on every insert, set, remove and clear done through
        /// List.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.SetChanged();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            this.SetChanged();
        }

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
            this.SetChanged();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
            this.SetChanged();
		}
        #endregion

        /// <summary>
        /// Gets the validator at the given index in this collection.
        /// </summary>
		public Validator this[int index]
		{
			get { return (Validator)this.List[index]; }
		}

      /// <summary>
      /// Determines the index of a specific Validator.
      /// </summary>
		/// <param name="validator">Validator.</param>
      /// <returns>The index of value if found in the list; otherwise, -1.</returns>
      public int IndexOf(Validator validator)
      {
          return this.List.IndexOf(validator);
      }

      /// <summary>
      /// Determines whether a Validator is in the collection.
      /// </summary>
		/// <param name="validator">Validator.</param>
      /// <returns>true if value is found in the 
		/// collection; otherwise, false.</returns>
      public bool Contains(Validator validator)
      {
          return this.List.Contains(validator);
      }
      #region IChangeTracking Members

        bool IChangeTracking.IsChanged
        {
            get
            {
                if (_isChanged)
                    return true;

                foreach (Validator v in this)
                {
                    if (((IChangeTracking)v).IsChanged)
                        return true;
                }

                return false;
            }
        }

        void IChangeTracking.AcceptChanges()
        {
            // Clears the child flags too, so the collection and its items reset together.
            foreach (Validator v in this)
            {
                ((IChangeTracking)v).AcceptChanges();
            }

            _isChanged = false;
        }

        #endregion
	}
}
