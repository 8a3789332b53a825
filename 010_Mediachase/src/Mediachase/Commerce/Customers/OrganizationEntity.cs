/*
 * Gives an Organization record a typed shape on top of the generic EntityObject property bag.
 * Every constructor passes a metaclass name (by default ClassName) and optionally a key to the
 * base, then registers each known field in Properties with a null value, so the typed accessors
 * below can index by field name without a missing-key check. The accessors only cast and store
 * through those named slots. ExtendedProperties collects whatever other properties the bag holds.
 */
using System;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Customers
{
    public class OrganizationEntity : EntityObject
    {
        #region Constructors

        public OrganizationEntity()
            : base(ClassName)
        {
            InitializeProperties();
        }

        public OrganizationEntity(PrimaryKeyId primaryKeyId)
            : base(ClassName, primaryKeyId)
        {
            InitializeProperties();
        }

        /// <summary>
        /// Lets a caller supply a different metaclass name while keeping the same field set; the
        /// ClassName constant is not used on this path.
        /// </summary>
        public OrganizationEntity(string metaClassName)
            : base(metaClassName)
        {
            InitializeProperties();
        }

        public OrganizationEntity(string metaClassName, PrimaryKeyId primaryKeyId)
            : base(metaClassName, primaryKeyId)
        {
            InitializeProperties();
        }

        #endregion

        #region Constants

        /// <summary>
        /// Hides the base ClassName; the parameterless and key-only constructors pass this value to
        /// the base, and Organization uses it for its child listing and its delete requests.
        /// </summary>
        public new const string ClassName = "Organization";

        public new const string PrimaryKeyName = "PrimaryKeyId";

        public const string FieldCreated = "Created";

        public const string FieldModified = "Modified";

        public const string FieldCreatorId = "CreatorId";

        public const string FieldModifierId = "ModifierId";

        public const string FieldName = "Name";

        public const string FieldDescription = "Description";

        public const string FieldPrimaryContactId = "PrimaryContactId";

        public const string FieldPrimaryContact = "PrimaryContact";

        public const string FieldOrganizationType = "OrganizationType";

        public const string FieldOrgCustomerGroup = "OrgCustomerGroup";

        public const string FieldBusinessCategory = "BusinessCategory";

        public const string FieldParentId = "ParentId";

        public const string FieldParent = "Parent";

        #endregion

        #region Initialization

        /// <summary>
        /// Each constructor calls this once, right after the base constructor, so the thirteen
        /// named slots exist before any accessor runs; their values stay null until set or loaded.
        /// </summary>
        protected void InitializeProperties()
        {
            this.Properties.Add(FieldCreated, null);
            this.Properties.Add(FieldModified, null);
            this.Properties.Add(FieldCreatorId, null);
            this.Properties.Add(FieldModifierId, null);
            this.Properties.Add(FieldName, null);
            this.Properties.Add(FieldDescription, null);
            this.Properties.Add(FieldPrimaryContactId, null);
            this.Properties.Add(FieldPrimaryContact, null);
            this.Properties.Add(FieldOrganizationType, null);
            this.Properties.Add(FieldOrgCustomerGroup, null);
            this.Properties.Add(FieldBusinessCategory, null);
            this.Properties.Add(FieldParentId, null);
            this.Properties.Add(FieldParent, null);
        }

        /// <summary>
        /// Cache for ExtendedProperties; null means the array has not been built yet.
        /// </summary>
        private EntityObjectProperty[] _exProperties;

        /// <summary>
        /// Gets or sets the extended properties.
        /// </summary>
        /// <value>The extended properties.</value>
        public EntityObjectProperty[] ExtendedProperties
        {
            get
            {
                // The filtered array is built on first read and then reused, so properties added
                // to the bag afterwards are not seen until the setter replaces the cache; setting
                // it to null forces a rebuild on the next read.
                if (_exProperties == null)
                {
                    var list = new System.Collections.Generic.List<EntityObjectProperty>();
                    foreach (EntityObjectProperty prop in this.Properties)
                    {
                        switch (prop.Name)
                        {
                            // Every property whose name is not in this list, with OrganizationId
                            // also excluded, counts as extended; for example, a bag holding Name,
                            // Description and one other property X yields an array holding only X.
                            case "OrganizationId":
                            case FieldCreated:
                            case FieldModified:
                            case FieldCreatorId:
                            case FieldModifierId:
                            case FieldName:
                            case FieldDescription:
                            case FieldPrimaryContactId:
                            case FieldPrimaryContact:
                            case FieldOrganizationType:
                            case FieldOrgCustomerGroup:
                            case FieldBusinessCategory:
                            case FieldParentId:
                            case FieldParent:
                                break;
                            default:
                                list.Add(prop);
                                break;
                        }
                    }
                    _exProperties = list.ToArray();
                }
                return _exProperties;
            }
            set
            {
                _exProperties = value;
            }
        }

        #endregion

        #region Properties

        public DateTime Created
        {
            get
            {
                // Casting unboxes the stored object, so reading Created or Modified while the slot
                // still holds the null set in InitializeProperties throws a
                // NullReferenceException; the same holds for CreatorId and ModifierId below.
                return (DateTime)this.Properties[FieldCreated].Value;
            }
            set
            {
                this.Properties[FieldCreated].Value = value;
            }
        }

        public DateTime Modified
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

        public Guid CreatorId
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

        public Guid ModifierId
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

        public string Name
        {
            get
            {
                // A reference cast passes null through, so an unset Name or Description reads as
                // null rather than throwing.
                return (string)this.Properties[FieldName].Value;
            }
            set
            {
                this.Properties[FieldName].Value = value;
            }
        }

        public string Description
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

        public PrimaryKeyId? PrimaryContactId
        {
            get
            {
                // Unboxing to PrimaryKeyId? accepts null, so an unset contact reads as no value;
                // Organization.PrimaryContact checks HasValue before looking the contact up.
                return (PrimaryKeyId?)this.Properties[FieldPrimaryContactId].Value;
            }
            set
            {
                this.Properties[FieldPrimaryContactId].Value = value;
            }
        }

        /// <summary>
        /// Read-only here, so the value can only come from whatever fills the property bag;
        /// Organization declares its own PrimaryContact, which resolves the full name from
        /// PrimaryContactId instead.
        /// </summary>
        public string PrimaryContact
        {
            get
            {
                return (string)this.Properties[FieldPrimaryContact].Value;
            }
        }

        /// <summary>
        /// Stored as a nullable int; Organization exposes a string version of the same field
        /// through the EntityObjectHelper enum helpers, and the same applies to OrgCustomerGroup
        /// and BusinessCategory.
        /// </summary>
        public int? OrganizationType
        {
            get
            {
                return (int?)this.Properties[FieldOrganizationType].Value;
            }
            set
            {
                this.Properties[FieldOrganizationType].Value = value;
            }
        }

        public int? OrgCustomerGroup
        {
            get
            {
                return (int?)this.Properties[FieldOrgCustomerGroup].Value;
            }
            set
            {
                this.Properties[FieldOrgCustomerGroup].Value = value;
            }
        }

        public int? BusinessCategory
        {
            get
            {
                return (int?)this.Properties[FieldBusinessCategory].Value;
            }
            set
            {
                this.Properties[FieldBusinessCategory].Value = value;
            }
        }

        /// <summary>
        /// A null ParentId makes Organization.Parent return an empty string instead of doing a
        /// lookup.
        /// </summary>
        public PrimaryKeyId? ParentId
        {
            get
            {
                return (PrimaryKeyId?)this.Properties[FieldParentId].Value;
            }
            set
            {
                this.Properties[FieldParentId].Value = value;
            }
        }

        /// <summary>
        /// Read-only like PrimaryContact; Organization hides it with a version that loads the
        /// parent by ParentId and returns its Name.
        /// </summary>
        public string Parent
        {
            get
            {
                return (string)this.Properties[FieldParent].Value;
            }
        }

        #endregion
    }
}
