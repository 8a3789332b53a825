/*
 * Gives a typed view of a customization item whose three fields, XmlFullId, CommandType and Icon,
 * live in the generic property bag of EntityObject. Every constructor seeds those three entries
 * with null values, and the typed properties read and write them by the field-name constants.
 * ExtendedProperties lazily collects and caches any other entries. CustomizationItemRequestHandler
 * creates instances when the meta class name is CustomizationItem.
 */
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;

namespace Mediachase.Commerce.Customization {
    public class CustomizationItemEntity : Mediachase.BusinessFoundation.Data.Business.EntityObject
	{
        public const string ClassName = "CustomizationItem";
        
        public const string PrimaryKeyName  = "PrimaryKeyId";

        /// <summary>
        /// Each field constant is added by InitializeProperties and excluded by ExtendedProperties,
        /// so both lists must change together.
        /// </summary>
        public const string FieldXmlFullId = "XmlFullId";
        
        public const string FieldCommandType = "CommandType";
        
        public const string FieldIcon = "Icon";


		public CustomizationItemEntity() : base(CustomizationItemEntity.ClassName)
        {
            InitializeProperties();
        }
        
        public CustomizationItemEntity(Mediachase.BusinessFoundation.Data.PrimaryKeyId primaryKeyId) : base(CustomizationItemEntity.ClassName, primaryKeyId)
        {
            InitializeProperties();
        }
        
        /// <summary>
        /// Lets another meta class name reuse the three-field layout.
        /// </summary>
        public CustomizationItemEntity(string metaClassName) : base(metaClassName)
        {
            InitializeProperties();
        }
        
        public CustomizationItemEntity(string metaClassName, Mediachase.BusinessFoundation.Data.PrimaryKeyId primaryKeyId) : base(metaClassName, primaryKeyId)
        {
            InitializeProperties();
        }

        protected void InitializeProperties()
        {
            this.Properties.Add(FieldXmlFullId, null);
            this.Properties.Add(FieldCommandType, null);
            this.Properties.Add(FieldIcon, null);
        }

        private EntityObjectProperty[] _exProperties = null;

        public EntityObjectProperty[] ExtendedProperties
        {
            get
            {
                // Built once; entries added to Properties later are missed unless the setter
                // clears the cache.
                if (_exProperties == null)
                {
                    var exProperties = new List<EntityObjectProperty>();
                    
                    foreach(EntityObjectProperty eo in this.Properties)
                    {
                        switch (eo.Name)
                        {
                            // The literal CustomizationItemId is also kept out of the extended
                            // list.
                            case "CustomizationItemId":
                            case FieldXmlFullId:
                            case FieldCommandType:
                            case FieldIcon:
                                break;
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
            set
            {
                _exProperties = value;
            }
        }

        public  string XmlFullId
		{
            get
            {
                return (string)this.Properties[FieldXmlFullId].Value;
            }
            set
            {
                this.Properties[FieldXmlFullId].Value = value;
            }
        } 
        
        /// <summary>
        /// Unboxes to int, so a null entry throws NullReferenceException and a boxed value of
        /// another numeric type throws InvalidCastException.
        /// </summary>
        public  int CommandType
		{
            get
            {
                return (int)this.Properties[FieldCommandType].Value;
            }
            set
            {
                this.Properties[FieldCommandType].Value = value;
            }
        } 
        
        /// <summary>
        /// A reference-type cast, so a null entry reads as null.
        /// </summary>
        public  FileInfo Icon
		{
            get
            {
                return (FileInfo)this.Properties[FieldIcon].Value;
            }
            set
            {
                this.Properties[FieldIcon].Value = value;
            }
        } 
	}
}
