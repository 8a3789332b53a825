/*
 * Wraps a record of the Address meta class in typed C# properties. Each constructor runs the base
 * constructor and then InitializeProperties, which registers every known field name in the
 * inherited Properties collection. The typed getters and setters then read and write those entries
 * by name through the Field constants, casting the stored object to the property's type.
 * ExtendedProperties walks the same collection and returns only the entries whose names are not
 * known fields. It computes that array on the first read and caches it, so any entry beyond the
 * known names can be handled apart from the typed ones.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// The Field constants serve as keys in Properties, as case labels in ExtendedProperties and as
    /// keys in the accessors. A name that is registered and read here, but missing from the switch,
    /// would also appear in ExtendedProperties.
    /// </summary>
    public class AddressEntity : EntityObject
    {
        /// <summary>
        /// Cache behind ExtendedProperties. Null means not yet computed, and assigning null through
        /// the setter makes the next read rebuild it from Properties.
        /// </summary>
        private EntityObjectProperty[] _exProperties;
        /// <summary>
        /// Default meta-class name. The constructors without a metaClassName argument pass the
        /// literal "Address" to the base, which has the same value.
        /// </summary>
        public const string ClassName = "Address";
        /// <summary>
        /// Neither InitializeProperties nor the ExtendedProperties switch uses this key field name.
        /// </summary>
        public const string PrimaryKeyName = "PrimaryKeyId";
        public const string FieldCreated = "Created";
        public const string FieldModified = "Modified";
        public const string FieldCreatorId = "CreatorId";
        public const string FieldModifierId = "ModifierId";
        public const string FieldName = "Name";
        public const string FieldLastName = "LastName";
        public const string FieldFirstName = "FirstName";
        public const string FieldOrganizationName = "OrganizationName";
        public const string FieldLine1 = "Line1";
        public const string FieldLine2 = "Line2";
        public const string FieldCity = "City";
        public const string FieldState = "State";
        public const string FieldCountryCode = "CountryCode";
        public const string FieldCountryName = "CountryName";
        public const string FieldPostalCode = "PostalCode";
        public const string FieldRegionCode = "RegionCode";
        public const string FieldRegionName = "RegionName";
        public const string FieldDaytimePhoneNumber = "DaytimePhoneNumber";
        public const string FieldEveningPhoneNumber = "EveningPhoneNumber";
        public const string FieldEmail = "Email";
        public const string FieldIsDefault = "IsDefault";
        public const string FieldAddressType = "AddressType";
        public const string FieldContactId = "ContactId";
        public const string FieldContact = "Contact";
        public const string FieldOrganizationId = "OrganizationId";
        public const string FieldOrganization = "Organization";
        /// <summary>
        /// Builds an Address object with no key. The field entries are registered during
        /// construction, so the typed setters can be used straight away.
        /// </summary>
        public AddressEntity()
            : base("Address")
        {
            InitializeProperties();
        }
        /// <summary>
        /// Binds the object to the given key under the Address meta class and registers the same
        /// field entries as for a new object.
        /// </summary>
        public AddressEntity(PrimaryKeyId primaryKeyId)
            : base("Address", primaryKeyId)
        {
            InitializeProperties();
        }
        /// <summary>
        /// Uses the given meta-class name instead of Address but still registers the Address field
        /// set, so the typed accessors find their entries whatever the name.
        /// </summary>
        public AddressEntity(string metaClassName)
            : base(metaClassName)
        {
            InitializeProperties();
        }
        public AddressEntity(string metaClassName, PrimaryKeyId primaryKeyId)
            : base(metaClassName, primaryKeyId)
        {
            InitializeProperties();
        }
        /// <summary>
        /// Adds one entry per known field with a null initial value. Every name added here also
        /// appears as a skipped case in ExtendedProperties, which keeps these fields out of that
        /// list.
        /// </summary>
        protected void InitializeProperties()
        {
            Properties.Add(FieldCreated, null);
            Properties.Add(FieldModified, null);
            Properties.Add(FieldCreatorId, null);
            Properties.Add(FieldModifierId, null);
            Properties.Add(FieldName, null);
            // ApplicationId has no Field constant, so this literal must match the one in the
            // ApplicationId accessors and the one in the ExtendedProperties switch.
            Properties.Add("ApplicationId", null);
            Properties.Add(FieldLastName, null);
            Properties.Add(FieldFirstName, null);
            Properties.Add(FieldOrganizationName, null);
            Properties.Add(FieldLine1, null);
            Properties.Add(FieldLine2, null);
            Properties.Add(FieldCity, null);
            Properties.Add(FieldState, null);
            Properties.Add(FieldCountryCode, null);
            Properties.Add(FieldCountryName, null);
            Properties.Add(FieldPostalCode, null);
            Properties.Add(FieldRegionCode, null);
            Properties.Add(FieldRegionName, null);
            Properties.Add(FieldDaytimePhoneNumber, null);
            Properties.Add(FieldEveningPhoneNumber, null);
            Properties.Add(FieldEmail, null);
            Properties.Add(FieldIsDefault, null);
            Properties.Add(FieldAddressType, null);
            Properties.Add(FieldContactId, null);
            Properties.Add(FieldContact, null);
            Properties.Add(FieldOrganizationId, null);
            Properties.Add(FieldOrganization, null);
        }
        /// <summary>
        /// Example: if Properties holds the known entries plus one named Nickname, the loop skips
        /// each known name with continue and returns a one-element array holding Nickname. With no
        /// other entries the result is an empty array, not null.
        /// </summary>
        public EntityObjectProperty[] ExtendedProperties
        {
            get
            {
                // Computed on the first read only. Entries added to Properties afterwards are not
                // seen until the cache is reset through the setter.
                if (_exProperties == null)
                {
                    List<EntityObjectProperty> extProperties = new List<EntityObjectProperty>();
                    foreach (EntityObjectProperty p in Properties)
                    {
                        switch (p.Name)
                        {
                            // AddressId is skipped even though InitializeProperties never adds it,
                            // so an entry of that name in Properties is also kept out of the
                            // extended list.
                            case "AddressId":
                            case FieldCreated:
                            case FieldModified:
                            case FieldCreatorId:
                            case FieldModifierId:
                            case FieldName:
                            case "ApplicationId":
                            case FieldLastName:
                            case FieldFirstName:
                            case FieldOrganizationName:
                            case FieldLine1:
                            case FieldLine2:
                            case FieldCity:
                            case FieldState:
                            case FieldCountryCode:
                            case FieldCountryName:
                            case FieldPostalCode:
                            case FieldRegionCode:
                            case FieldRegionName:
                            case FieldDaytimePhoneNumber:
                            case FieldEveningPhoneNumber:
                            case FieldEmail:
                            case FieldIsDefault:
                            case FieldAddressType:
                            case FieldContactId:
                            case FieldContact:
                            case FieldOrganizationId:
                            case FieldOrganization:
                                // continue moves on to the next property, so a known field is
                                // never added to the result.
                                continue;
                            default:
                                extProperties.Add(p);
                                break;
                        }
                    }
                    // Once stored, this array is returned unchanged on every later read.
                    _exProperties = extProperties.ToArray();
                }
                return _exProperties;
            }
            // Replaces the cache outright. A non-null value is returned as is on later reads, and
            // null makes the next read rebuild the array.
            set { _exProperties = value; }
        }
        /// <summary>
        /// This is an unboxing cast, so while the stored Value is null it throws
        /// NullReferenceException instead of returning a default DateTime. Modified, CreatorId,
        /// ModifierId, ApplicationId and IsDefault behave the same way.
        /// </summary>
        public DateTime Created
        {
            get
            {
                return (DateTime)Properties[FieldCreated].Value;
            }
            set { Properties[FieldCreated].Value = value; }
        }
        public DateTime Modified
        {
            get
            {
                return (DateTime)Properties[FieldModified].Value;
            }
            set { Properties[FieldModified].Value = value; }
        }
        public Guid CreatorId
        {
            get
            {
                return (Guid)Properties[FieldCreatorId].Value;
            }
            set { Properties[FieldCreatorId].Value = value; }
        }
        public Guid ModifierId
        {
            get
            {
                return (Guid)Properties[FieldModifierId].Value;
            }
            set { Properties[FieldModifierId].Value = value; }
        }
        /// <summary>
        /// String casts let a null Value through as null, so the string fields here do not fail on
        /// an unset entry. A stored object of another type still throws InvalidCastException.
        /// </summary>
        public String Name
        {
            get
            {
                return (String)Properties[FieldName].Value;
            }
            set { Properties[FieldName].Value = value; }
        }
        /// <summary>
        /// Reads and writes through the same "ApplicationId" literal that InitializeProperties
        /// registers.
        /// </summary>
        public Guid ApplicationId
        {
            get
            {
                return (Guid)Properties["ApplicationId"].Value;
            }
            set { Properties["ApplicationId"].Value = value; }
        }
        public String LastName
        {
            get
            {
                return (String)Properties[FieldLastName].Value;
            }
            set { Properties[FieldLastName].Value = value; }
        }
        public String FirstName
        {
            get
            {
                return (String)Properties[FieldFirstName].Value;
            }
            set { Properties[FieldFirstName].Value = value; }
        }
        public String OrganizationName
        {
            get
            {
                return (String)Properties[FieldOrganizationName].Value;
            }
            set { Properties[FieldOrganizationName].Value = value; }
        }
        public String Line1
        {
            get
            {
                return (String)Properties[FieldLine1].Value;
            }
            set { Properties[FieldLine1].Value = value; }
        }
        public String Line2
        {
            get
            {
                return (String)Properties[FieldLine2].Value;
            }
            set { Properties[FieldLine2].Value = value; }
        }
        public String City
        {
            get
            {
                return (String)Properties[FieldCity].Value;
            }
            set { Properties[FieldCity].Value = value; }
        }
        public String State
        {
            get
            {
                return (String)Properties[FieldState].Value;
            }
            set { Properties[FieldState].Value = value; }
        }
        public String CountryCode
        {
            get
            {
                return (String)Properties[FieldCountryCode].Value;
            }
            set { Properties[FieldCountryCode].Value = value; }
        }
        public String CountryName
        {
            get
            {
                return (String)Properties[FieldCountryName].Value;
            }
            set { Properties[FieldCountryName].Value = value; }
        }
        public String PostalCode
        {
            get
            {
                return (String)Properties[FieldPostalCode].Value;
            }
            set { Properties[FieldPostalCode].Value = value; }
        }
        public String RegionCode
        {
            get
            {
                return (String)Properties[FieldRegionCode].Value;
            }
            set { Properties[FieldRegionCode].Value = value; }
        }
        public String RegionName
        {
            get
            {
                return (String)Properties[FieldRegionName].Value;
            }
            set { Properties[FieldRegionName].Value = value; }
        }
        public String DaytimePhoneNumber
        {
            get
            {
                return (String)Properties[FieldDaytimePhoneNumber].Value;
            }
            set { Properties[FieldDaytimePhoneNumber].Value = value; }
        }
        public String EveningPhoneNumber
        {
            get
            {
                return (String)Properties[FieldEveningPhoneNumber].Value;
            }
            set { Properties[FieldEveningPhoneNumber].Value = value; }
        }
        public String Email
        {
            get
            {
                return (String)Properties[FieldEmail].Value;
            }
            set { Properties[FieldEmail].Value = value; }
        }
        /// <summary>
        /// The setter stores a boxed bool. Reading casts it back and throws while the Value is
        /// null, with no false fallback.
        /// </summary>
        public Boolean IsDefault
        {
            get
            {
                return (bool)Properties[FieldIsDefault].Value;
            }
            set { Properties[FieldIsDefault].Value = value; }
        }
        /// <summary>
        /// Several type codes are kept together as one int array. A null Value reads back as null.
        /// </summary>
        public int[] AddressType
        {
            get
            {
                return (int[])Properties[FieldAddressType].Value;
            }
            set { Properties[FieldAddressType].Value = value; }
        }
        /// <summary>
        /// The cast to a nullable PrimaryKeyId turns a null Value into null instead of throwing,
        /// and assigning null stores null.
        /// </summary>
        public PrimaryKeyId? ContactId
        {
            get
            {
                return (PrimaryKeyId?)Properties[FieldContactId].Value;
            }
            set { Properties[FieldContactId].Value = value; }
        }
        /// <summary>
        /// Read-only here: there is no setter, so this value comes only from the entry in
        /// Properties. ContactId beside it is the writable field.
        /// </summary>
        public String Contact
        {
            get
            {
                return (String)Properties[FieldContact].Value;
            }
        }
        /// <summary>
        /// Same nullable handling as ContactId: a null Value reads as null.
        /// </summary>
        public PrimaryKeyId? OrganizationId
        {
            get
            {
                return (PrimaryKeyId?)Properties[FieldOrganizationId].Value;
            }
            set { Properties[FieldOrganizationId].Value = value; }
        }
        /// <summary>
        /// Read-only like Contact. OrganizationId is the writable field next to it.
        /// </summary>
        public String Organization
        {
            get
            {
                return (String)Properties[FieldOrganization].Value;
            }
        }
    }
}
