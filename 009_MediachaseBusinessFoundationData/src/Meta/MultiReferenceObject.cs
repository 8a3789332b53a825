using System;
using Mediachase.Data.Provider;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta
{
    /// <summary>
    /// Represents the value of a multi-reference property.
    /// </summary>
    [Serializable]
	public class MultiReferenceObject
	{
		#region Fields
		private MetaObjectProperty _ownerProperty;
		private MetaClass _activeReference;
		private PrimaryKeyId? _objectId;
		private string _objectTitle;
		#endregion

        #region Constructors
        /// <summary>
		/// Initializes a new instance of the <see cref="MultiReferenceObject"/> class.
		/// </summary>
		/// <param name="activeReferenceName">Name of the active reference.</param>
		/// <param name="objectId">The object id.</param>
		public MultiReferenceObject(string activeReferenceName, PrimaryKeyId objectId)
			: this(DataContext.Current.GetMetaClass(activeReferenceName), objectId)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiReferenceObject"/> class.
		/// </summary>
		/// <param name="activeReference">The active reference.</param>
		/// <param name="objectId">The object id.</param>
		public MultiReferenceObject(MetaClass activeReference, PrimaryKeyId objectId)
		{
			if (activeReference == null)
				throw new ArgumentNullException("activeReference");

			ActiveReference = activeReference;
			ObjectId = objectId;
			// Loads the referenced object at once just to read its title, so the id has to exist
			// in that class.
			ObjectTitle = new MetaObject(activeReference, objectId).Properties[activeReference.TitleFieldName].GetValue<string>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MultiReferenceObject"/> class.
		/// </summary>
        /// <param name="ownerProperty">The owner property.</param>
		public MultiReferenceObject(MetaObjectProperty ownerProperty)
		{
			OwnerProperty = ownerProperty;
			Init();
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the owner property.
		/// </summary>
		/// <value>The owner property.</value>
		public MetaObjectProperty OwnerProperty
		{
			get { return _ownerProperty; }
			set { _ownerProperty = value; }
		}

		/// <summary>
		/// Gets the active reference.
		/// </summary>
		/// <value>The active reference.</value>
		public MetaClass ActiveReference
		{
			get { return _activeReference; }
			protected set { _activeReference = value; }
		}
		
		/// <summary>
		/// Gets the object id.
		/// </summary>
		/// <value>The object id.</value>
		public PrimaryKeyId? ObjectId
		{
			get { return _objectId; }
            protected set { _objectId = value; }
		}
		
		/// <summary>
		/// Gets the object title.
		/// </summary>
		/// <value>The object title.</value>
		public string ObjectTitle
		{
			get { return _objectTitle; }
			protected set { _objectTitle = value; }
		}

        /// <summary>
        /// Gets a value indicating whether this instance has value.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has value; otherwise, <c>false</c>.
        /// </value>
		public bool HasValue
		{
			get { return (ActiveReference != null); }
		}

		#endregion

		#region Protected Methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected virtual void Init()
        {
            MetaObject ownerObject = OwnerProperty.OwnerMetaObject;

            // Fields are checked in item order and the first reference field holding a non-null
            // value becomes the active one; when all are null, HasValue stays false.
            MultiReferenceItem[] items = MultiReferenceType.GetMultiReferenceItems(OwnerProperty.GetMetaType().GetMetaType());

            foreach (MultiReferenceItem item in items)
            {
                MetaField reference = MultiReferenceType.GetReference(OwnerProperty.GetMetaType(), item);
                if (ownerObject.Properties[reference.Name].Value != null)
                {
                    MetaField referenceTitle = MultiReferenceType.GetReferenceTitle(OwnerProperty.GetMetaType(), item);

                    ActiveReference = reference.ReferenceToMetaClass;
                    ObjectId = (PrimaryKeyId)ownerObject.Properties[reference.Name].Value;
                    ObjectTitle = (string)ownerObject.Properties[referenceTitle.Name].Value;
                    return;
                }
            }
        }
#endregion

		#region Public Methods

		/// <summary>
        /// Resets this instance.
        /// </summary>
        public virtual void Reset()
        {
            if (OwnerProperty == null)
                throw new ArgumentNullException("OwnerProperty");

            ObjectId = null;
            ObjectTitle = null;
            // Clears this object's own state as well as every reference field, unlike the static
            // Reset, which clears only the fields.
            ActiveReference = null;
            MultiReferenceItem[] items = MultiReferenceType.GetMultiReferenceItems(OwnerProperty.GetMetaType().GetMetaType());
            foreach (MultiReferenceItem item in items)
            {
                MetaField reference = MultiReferenceType.GetReference(OwnerProperty.GetMetaType(), item);
                OwnerProperty.OwnerMetaObject.Properties[reference.Name].Value = null;
            }
        }

        /// <summary>
        /// Resets the specified owner property.
        /// </summary>
        /// <param name="ownerProperty">The owner property.</param>
        public static void Reset(MetaObjectProperty ownerProperty)
        {
            if (ownerProperty == null)
                throw new ArgumentNullException("ownerProperty");
            MultiReferenceItem[] items = MultiReferenceType.GetMultiReferenceItems(ownerProperty.GetMetaType().GetMetaType());
            foreach (MultiReferenceItem item in items)
            {
                MetaField reference = MultiReferenceType.GetReference(ownerProperty.GetMetaType(), item);
                ownerProperty.OwnerMetaObject.Properties[reference.Name].Value = null;
            }
        }

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="objectId">The object id.</param>
		public void SetValue(string metaClassName, PrimaryKeyId objectId)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");

			SetValue(DataContext.Current.GetMetaClass(metaClassName), objectId);
		}
		
		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="objectId">The object id.</param>
		public virtual void SetValue (MetaClass metaClass, PrimaryKeyId objectId)
		{
			if (metaClass == null)
				throw new ArgumentNullException ("metaClass");

			if (OwnerProperty == null)
				throw new ArgumentNullException ("OwnerProperty");

			ObjectId = null;
			ObjectTitle = null;
			ActiveReference = null;

			MetaObject ownerObject = OwnerProperty.OwnerMetaObject;
			MultiReferenceItem[] items = MultiReferenceType.GetMultiReferenceItems (OwnerProperty.GetMetaType().GetMetaType ());
			foreach (MultiReferenceItem item in items)
			{
				MetaField reference = MultiReferenceType.GetReference (OwnerProperty.GetMetaType(), item);
				// Compared by reference identity, so metaClass has to be the same instance that
				// the field refers to; if no field matches, every field is cleared and HasValue
				// becomes false.
				if (reference.ReferenceToMetaClass != metaClass)
					ownerObject.Properties[reference.Name].Value = null;
				else
                {
					MetaField referenceTitle = MultiReferenceType.GetReferenceTitle (OwnerProperty.GetMetaType(), item);
					ownerObject.Properties[reference.Name].Value = objectId;

					ActiveReference = metaClass;
					// Read back from the property, so the id is wrapped as a PrimaryKeyId and the
					// title reflects any reload the assignment caused.
					ObjectId = (PrimaryKeyId)ownerObject.Properties[reference.Name].Value;
					ObjectTitle = (string)ownerObject.Properties[referenceTitle.Name].Value;
				}
			}
		}

        /// <summary>
        /// Syncs this instance.
        /// </summary>
		public void Sync()
		{
			// Writes the current state back to the underlying fields; ObjectId always has a value
			// here because SetValue and Init assign it together with ActiveReference.
			if (HasValue)
				SetValue(ActiveReference, ObjectId.Value);
			else
				Reset();
		}

		/// <summary>
		/// Gets the available references.
		/// </summary>
		/// <returns></returns>
		public MetaClass[] GetAvailableReferences()
		{
			if (OwnerProperty == null)
				throw new ArgumentNullException ("OwnerProperty");

			return MultiReferenceType.GetAvailableReferences(OwnerProperty.GetMetaType().GetMetaType ());
		}

		#endregion
	}
}
