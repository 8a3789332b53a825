/*
 * Gives a typed view of one custom page record held in the generic property bag of EntityObject.
 * Every constructor seeds the bag with the eleven named fields, each with a null value, so each
 * field-name constant has an entry before any typed property touches it. The typed getters and
 * setters read and write those entries directly by constant. ExtendedProperties gathers whatever
 * other entries the bag holds and caches them on first read. CustomPageRequestHandler builds
 * instances of this class when the meta class name is CustomPage.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Customization {
    public class CustomPageEntity : Mediachase.BusinessFoundation.Data.Business.EntityObject
	{
        /// <summary>
        /// Meta class name that the parameterless and key-only constructors pass to the base class,
        /// and that CustomPageRequestHandler compares against.
        /// </summary>
        public const string ClassName = "CustomPage";
        
        public const string PrimaryKeyName  = "PrimaryKeyId";

        /// <summary>
        /// Keys into Properties; InitializeProperties adds each of these and ExtendedProperties
        /// excludes each of them, so a new field needs a constant, an Add call and a case label to
        /// stay out of the extended list.
        /// </summary>
        public const string FieldCreated = "Created";
        
        public const string FieldModified = "Modified";
        
        public const string FieldCreatorId = "CreatorId";
        
        public const string FieldModifierId = "ModifierId";
        
        public const string FieldTitle = "Title";
        
        public const string FieldDescription = "Description";
        
        public const string FieldJsonData = "JsonData";
        
        public const string FieldPropertyJsonData = "PropertyJsonData";
        
        public const string FieldTemplateId = "TemplateId";
        
        public const string FieldUid = "Uid";
        
        public const string FieldUserId = "UserId";


		public CustomPageEntity() : base(CustomPageEntity.ClassName)
        {
            InitializeProperties();
        }
        
        public CustomPageEntity(Mediachase.BusinessFoundation.Data.PrimaryKeyId primaryKeyId) : base(CustomPageEntity.ClassName, primaryKeyId)
        {
            InitializeProperties();
        }
        
        /// <summary>
        /// Takes any meta class name, so a class other than CustomPage can carry the same eleven
        /// fields; this key-less form leaves the primary key to the base class.
        /// </summary>
        public CustomPageEntity(string metaClassName) : base(metaClassName)
        {
            InitializeProperties();
        }
        
        public CustomPageEntity(string metaClassName, Mediachase.BusinessFoundation.Data.PrimaryKeyId primaryKeyId) : base(metaClassName, primaryKeyId)
        {
            InitializeProperties();
        }

        /// <summary>
        /// Adds the eleven fixed entries with null values; until a value is loaded or assigned, the
        /// DateTime and Guid getters unbox null and throw NullReferenceException, while the string
        /// getters and UserId return null.
        /// </summary>
        protected void InitializeProperties()
        {
            this.Properties.Add(FieldCreated, null);
            this.Properties.Add(FieldModified, null);
            this.Properties.Add(FieldCreatorId, null);
            this.Properties.Add(FieldModifierId, null);
            this.Properties.Add(FieldTitle, null);
            this.Properties.Add(FieldDescription, null);
            this.Properties.Add(FieldJsonData, null);
            this.Properties.Add(FieldPropertyJsonData, null);
            this.Properties.Add(FieldTemplateId, null);
            this.Properties.Add(FieldUid, null);
            this.Properties.Add(FieldUserId, null);
        }

        /// <summary>
        /// Cache for ExtendedProperties; null means not yet computed.
        /// </summary>
        private EntityObjectProperty[] _exProperties = null;

        public EntityObjectProperty[] ExtendedProperties
        {
            get
            {
                // Computed once from the entries present at first read; entries added to
                // Properties afterwards do not appear unless the setter resets the cache to null.
                if (_exProperties == null)
                {
                    var exProperties = new List<EntityObjectProperty>();
                    
                    foreach(EntityObjectProperty eo in this.Properties)
                    {
                        switch (eo.Name)
                        {
                            // The literal CustomPageId, which has no constant here, is skipped
                            // along with the eleven field constants.
                            case "CustomPageId":
                            case FieldCreated:
                            case FieldModified:
                            case FieldCreatorId:
                            case FieldModifierId:
                            case FieldTitle:
                            case FieldDescription:
                            case FieldJsonData:
                            case FieldPropertyJsonData:
                            case FieldTemplateId:
                            case FieldUid:
                            case FieldUserId:
                                break;
                            // Any other name counts as extended; for example, a bag holding the
                            // eleven fields plus one named Color yields a one-element array
                            // containing Color.
                            default:
                            {
                                exProperties.Add(eo);
                                break;
                            }
                        }
                    }
                    
                    _exProperties = exProperties.ToArray();
                }
                
                return _exProperties;
            }
            // Replaces the cache outright without checking it against Properties; assigning null
            // makes the next read recompute it.
            set
            {
                _exProperties = value;
            }
        }

        /// <summary>
        /// Unboxes straight to DateTime, so the stored value must be a boxed DateTime; a boxed
        /// value of any other type throws InvalidCastException.
        /// </summary>
        public  DateTime Created
		{
            get
            {
                return (DateTime)this.Properties[FieldCreated].Value;
            }
            set
            {
                this.Properties[FieldCreated].Value = value;
            }
        } 
        
        public  DateTime Modified
		{
            get
            {
                return (DateTime)this.Properties[FieldModified].Value;
            }
            set
            {
                this.Properties[FieldModified].Value = value;
            }
        } 
        
        public  Guid CreatorId
		{
            get
            {
                return (Guid)this.Properties[FieldCreatorId].Value;
            }
            set
            {
                this.Properties[FieldCreatorId].Value = value;
            }
        } 
        
        public  Guid ModifierId
		{
            get
            {
                return (Guid)this.Properties[FieldModifierId].Value;
            }
            set
            {
                this.Properties[FieldModifierId].Value = value;
            }
        } 
        
        public  string Title
		{
            get
            {
                return (string)this.Properties[FieldTitle].Value;
            }
            set
            {
                this.Properties[FieldTitle].Value = value;
            }
        } 
        
        public  string Description
		{
            get
            {
                return (string)this.Properties[FieldDescription].Value;
            }
            set
            {
                this.Properties[FieldDescription].Value = value;
            }
        } 
        
        public  string JsonData
		{
            get
            {
                return (string)this.Properties[FieldJsonData].Value;
            }
            set
            {
                this.Properties[FieldJsonData].Value = value;
            }
        } 
        
        public  string PropertyJsonData
		{
            get
            {
                return (string)this.Properties[FieldPropertyJsonData].Value;
            }
            set
            {
                this.Properties[FieldPropertyJsonData].Value = value;
            }
        } 
        
        public  Guid TemplateId
		{
            get
            {
                return (Guid)this.Properties[FieldTemplateId].Value;
            }
            set
            {
                this.Properties[FieldTemplateId].Value = value;
            }
        } 
        
        public  Guid Uid
		{
            get
            {
                return (Guid)this.Properties[FieldUid].Value;
            }
            set
            {
                this.Properties[FieldUid].Value = value;
            }
        } 
        
        /// <summary>
        /// The only nullable typed property: a null entry reads as null instead of throwing.
        /// </summary>
        public  Guid? UserId
		{
            get
            {
                return (Guid?)this.Properties[FieldUserId].Value;
            }
            set
            {
                this.Properties[FieldUserId].Value = value;
            }
        } 
	}
}
