/*
 * Gives typed access to a Contact meta-class record held in the inherited Properties collection.
 * Every constructor calls the base constructor and then InitializeProperties, which registers each
 * known field. All fields start as null except AcceptMarketingEmail, which starts as false. The
 * typed accessors read and write those entries through the Field constants and cast the stored
 * object. ExtendedProperties filters the same collection down to entries whose names are not known
 * fields and caches that array after the first read.
 */
using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta.Management;
namespace Mediachase.Commerce.Customers
{
    /// <summary>
    /// InitializeProperties, the ExtendedProperties switch and the accessors share the Field
    /// constants. A name that is registered but missing from the switch would show up in
    /// ExtendedProperties as well as in its typed accessor.
    /// </summary>
    public class ContactEntity : EntityObject
    {
        /// <summary>
        /// Cache behind ExtendedProperties. Null means the next read recomputes it from Properties.
        /// </summary>
        private EntityObjectProperty[] _exProperties;
        /// <summary>
        /// Default meta-class name. The constructors without metaClassName pass the literal
        /// "Contact", which has the same value.
        /// </summary>
        public const string ClassName = "Contact";
        /// <summary>
        /// Neither InitializeProperties nor the ExtendedProperties switch uses this key field name.
        /// </summary>
        public const string PrimaryKeyName = "PrimaryKeyId";
        public const string FieldCreated = "Created";
        public const string FieldModified = "Modified";
        public const string FieldCreatorId = "CreatorId";
        public const string FieldModifierId = "ModifierId";
        public const string FieldFullName = "FullName";
        public const string FieldLastName = "LastName";
        public const string FieldFirstName = "FirstName";
        public const string FieldMiddleName = "MiddleName";
        /// <summary>
        /// Password is an ordinary string field here. This class stores and returns whatever value
        /// is assigned, without transforming it.
        /// </summary>
        public const string FieldPassword = "Password";
        public const string FieldEmail = "Email";
        public const string FieldBirthDate = "BirthDate";
        public const string FieldLastOrder = "LastOrder";
        public const string FieldCustomerGroup = "CustomerGroup";
        public const string FieldCode = "Code";
        public const string FieldPreferredLanguage = "PreferredLanguage";
        public const string FieldPreferredCurrency = "PreferredCurrency";
        public const string FieldRegistrationSource = "RegistrationSource";
        public const string FieldOwnerId = "OwnerId";
        public const string FieldOwner = "Owner";
        public const string FieldPreferredShippingAddressId = "PreferredShippingAddressId";
        public const string FieldPreferredShippingAddress = "PreferredShippingAddress";
        public const string FieldPreferredBillingAddressId = "PreferredBillingAddressId";
        public const string FieldPreferredBillingAddress = "PreferredBillingAddress";
        public const string FieldUserId = "UserId";
        public const string FieldAcceptMarketingEmail = "AcceptMarketingEmail";
        public const string FieldConsentUpdated = "ConsentUpdated";
        /// <summary>
        /// Builds a Contact object with no key, with all field entries registered so the setters
        /// work at once.
        /// </summary>
        public ContactEntity()
            : base("Contact")
        {
            InitializeProperties();
        }
        /// <summary>
        /// Binds to the given key under the Contact meta class, with the same field entries as a
        /// new object.
        /// </summary>
        public ContactEntity(PrimaryKeyId primaryKeyId)
            : base("Contact", primaryKeyId)
        {
            InitializeProperties();
        }
        /// <summary>
        /// Accepts another meta-class name but still registers the Contact field set, so the typed
        /// accessors keep finding their entries.
        /// </summary>
        public ContactEntity(string metaClassName)
            : base(metaClassName)
        {
            InitializeProperties();
        }
        public ContactEntity(string metaClassName, PrimaryKeyId primaryKeyId)
            : base(metaClassName, primaryKeyId)
        {
            InitializeProperties();
        }
        /// <summary>
        /// Registers each known field once. Every name added here appears among the skipped cases
        /// of the ExtendedProperties switch.
        /// </summary>
        protected void InitializeProperties()
        {
            Properties.Add(FieldCreated, null);
            Properties.Add(FieldModified, null);
            Properties.Add(FieldCreatorId, null);
            Properties.Add(FieldModifierId, null);
            Properties.Add(FieldFullName, null);
            Properties.Add(FieldLastName, null);
            Properties.Add(FieldFirstName, null);
            Properties.Add(FieldMiddleName, null);
            Properties.Add(FieldPassword, null);
            Properties.Add(FieldEmail, null);
            Properties.Add(FieldBirthDate, null);
            Properties.Add(FieldLastOrder, null);
            Properties.Add(FieldCustomerGroup, null);
            Properties.Add(FieldCode, null);
            Properties.Add(FieldPreferredLanguage, null);
            Properties.Add(FieldPreferredCurrency, null);
            Properties.Add(FieldRegistrationSource, null);
            Properties.Add(FieldOwnerId, null);
            Properties.Add(FieldOwner, null);
            Properties.Add(FieldPreferredShippingAddressId, null);
            Properties.Add(FieldPreferredShippingAddress, null);
            Properties.Add(FieldPreferredBillingAddressId, null);
            Properties.Add(FieldPreferredBillingAddress, null);
            Properties.Add(FieldUserId, null);
            // AcceptMarketingEmail alone starts as false, so a new contact reads as not accepting
            // marketing email.
            Properties.Add(FieldAcceptMarketingEmail, false);
            Properties.Add(FieldConsentUpdated, null);
        }
        /// <summary>
        /// Example: entries for the known fields plus one named Nickname yield a one-element array
        /// holding Nickname. With no extra entries the result is an empty array.
        /// </summary>
        public EntityObjectProperty[] ExtendedProperties
        {
            get
            {
                // Built only on the first read. Later changes to Properties are not reflected
                // until null is assigned through the setter.
                if (_exProperties == null)
                {
                    List<EntityObjectProperty> extProperties = new List<EntityObjectProperty>();
                    foreach (EntityObjectProperty p in Properties)
                    {
                        switch (p.Name)
                        {
                            // ContactId is skipped although InitializeProperties never adds it, so
                            // an entry of that name also stays out of the extended list.
                            case "ContactId":
                            case FieldCreated:
                            case FieldModified:
                            case FieldCreatorId:
                            case FieldModifierId:
                            case FieldFullName:
                            case FieldLastName:
                            case FieldFirstName:
                            case FieldMiddleName:
                            case FieldPassword:
                            case FieldEmail:
                            case FieldBirthDate:
                            case FieldLastOrder:
                            case FieldCustomerGroup:
                            case FieldCode:
                            case FieldPreferredLanguage:
                            case FieldPreferredCurrency:
                            case FieldRegistrationSource:
                            case FieldOwnerId:
                            case FieldOwner:
                            case FieldPreferredShippingAddressId:
                            case FieldPreferredShippingAddress:
                            case FieldPreferredBillingAddressId:
                            case FieldPreferredBillingAddress:
                            case FieldUserId:
                            case FieldAcceptMarketingEmail:
                            case FieldConsentUpdated:
                                // Skips the known field and moves on to the next property.
                                continue;
                            default:
                                extProperties.Add(p);
                                break;
                        }
                    }
                    _exProperties = extProperties.ToArray();
                }
                return _exProperties;
            }
            // Overwrites the cache. Assigning null forces the next read to rebuild it.
            set { _exProperties = value; }
        }
        /// <summary>
        /// Unboxing cast: a null Value throws NullReferenceException here, and the same holds in
        /// Modified, CreatorId and ModifierId.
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
        /// Kept as a field of its own. This class does not build it from FirstName, MiddleName and
        /// LastName, so each one is set separately.
        /// </summary>
        public String FullName
        {
            get
            {
                return (String)Properties[FieldFullName].Value;
            }
            set { Properties[FieldFullName].Value = value; }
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
        public String MiddleName
        {
            get
            {
                return (String)Properties[FieldMiddleName].Value;
            }
            set { Properties[FieldMiddleName].Value = value; }
        }
        public String Password
        {
            get
            {
                return (String)Properties[FieldPassword].Value;
            }
            set { Properties[FieldPassword].Value = value; }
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
        /// Nullable casts let a null Value read as null here, as they do in LastOrder,
        /// CustomerGroup and ConsentUpdated.
        /// </summary>
        public DateTime? BirthDate
        {
            get
            {
                return (DateTime?)Properties[FieldBirthDate].Value;
            }
            set { Properties[FieldBirthDate].Value = value; }
        }
        public DateTime? LastOrder
        {
            get
            {
                return (DateTime?)Properties[FieldLastOrder].Value;
            }
            set { Properties[FieldLastOrder].Value = value; }
        }
        /// <summary>
        /// The stored object must be a boxed int or null. A boxed value of another numeric type
        /// makes the unboxing cast throw InvalidCastException.
        /// </summary>
        public Int32? CustomerGroup
        {
            get
            {
                return (Int32?)Properties[FieldCustomerGroup].Value;
            }
            set { Properties[FieldCustomerGroup].Value = value; }
        }
        public String Code
        {
            get
            {
                return (String)Properties[FieldCode].Value;
            }
            set { Properties[FieldCode].Value = value; }
        }
        public String PreferredLanguage
        {
            get
            {
                return (String)Properties[FieldPreferredLanguage].Value;
            }
            set { Properties[FieldPreferredLanguage].Value = value; }
        }
        public String PreferredCurrency
        {
            get
            {
                return (String)Properties[FieldPreferredCurrency].Value;
            }
            set { Properties[FieldPreferredCurrency].Value = value; }
        }
        public String RegistrationSource
        {
            get
            {
                return (String)Properties[FieldRegistrationSource].Value;
            }
            set { Properties[FieldRegistrationSource].Value = value; }
        }
        /// <summary>
        /// Nullable key: a null Value reads as null instead of throwing.
        /// </summary>
        public PrimaryKeyId? OwnerId
        {
            get
            {
                return (PrimaryKeyId?)Properties[FieldOwnerId].Value;
            }
            set { Properties[FieldOwnerId].Value = value; }
        }
        /// <summary>
        /// Read-only here. The value comes only from the Properties entry, while OwnerId is the
        /// writable field.
        /// </summary>
        public String Owner
        {
            get
            {
                return (String)Properties[FieldOwner].Value;
            }
        }
        /// <summary>
        /// Writable key field. The PreferredShippingAddress string next to it has no setter in this
        /// class.
        /// </summary>
        public PrimaryKeyId? PreferredShippingAddressId
        {
            get
            {
                return (PrimaryKeyId?)Properties[FieldPreferredShippingAddressId].Value;
            }
            set { Properties[FieldPreferredShippingAddressId].Value = value; }
        }
        /// <summary>
        /// Read-only, like PreferredBillingAddress below.
        /// </summary>
        public String PreferredShippingAddress
        {
            get
            {
                return (String)Properties[FieldPreferredShippingAddress].Value;
            }
        }
        public PrimaryKeyId? PreferredBillingAddressId
        {
            get
            {
                return (PrimaryKeyId?)Properties[FieldPreferredBillingAddressId].Value;
            }
            set { Properties[FieldPreferredBillingAddressId].Value = value; }
        }
        public String PreferredBillingAddress
        {
            get
            {
                return (String)Properties[FieldPreferredBillingAddress].Value;
            }
        }
        /// <summary>
        /// Stored as a string, unlike the Guid creator and modifier ids. A null Value reads as
        /// null.
        /// </summary>
        public String UserId
        {
            get
            {
                return (String)Properties[FieldUserId].Value;
            }
            set { Properties[FieldUserId].Value = value; }
        }
        /// <summary>
        /// Returns false both for a null Value and for a stored false, so an unset entry does not
        /// throw. Only a stored true gives true.
        /// </summary>
        public bool AcceptMarketingEmail
        {
            get
            {
                return Properties[FieldAcceptMarketingEmail].Value != null &&
                       (bool)Properties[FieldAcceptMarketingEmail].Value;
            }
            set { Properties[FieldAcceptMarketingEmail].Value = value; }
        }
        /// <summary>
        /// This class does not change it when AcceptMarketingEmail is set, so the two are written
        /// separately.
        /// </summary>
        public DateTime? ConsentUpdated
        {
            get
            {
                return (DateTime?)Properties[FieldConsentUpdated].Value;
            }
            set { Properties[FieldConsentUpdated].Value = value; }
        }
    }
}
