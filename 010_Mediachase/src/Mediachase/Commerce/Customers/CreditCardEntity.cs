using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce;
using System;
using System.Collections.Generic;

namespace Mediachase.Commerce.Customers
{
	/// <summary>
	/// Contains information about credit cards for the contact/organization.
	/// </summary>
	[Serializable()]
	public class CreditCardEntity : EntityObject
	{
		#region Class Fields

		/// <summary>
		/// ClassName constant.
		/// </summary>
		public const string ClassName = "CreditCard";
		/// <summary>
		/// PrimaryKeyName constant.
		/// </summary>
		public const string PrimaryKeyName = "PrimaryKeyId";
		/// <summary>
		/// Created field name constant.
		/// </summary>
		public const string FieldCreated = "Created";
		/// <summary>
		/// Modified field name constant.
		/// </summary>
		public const string FieldModified = "Modified";
		/// <summary>
		/// CreatorId field name constant.
		/// </summary>
		public const string FieldCreatorId = "CreatorId";
		/// <summary>
		/// ModifierId field name constant.
		/// </summary>
		public const string FieldModifierId = "ModifierId";
		/// <summary>
		/// CreditCardNumber field name constant.
		/// </summary>
		public const string FieldCreditCardNumber = "CreditCardNumber";
		/// <summary>
		/// CardType field name constant.
		/// </summary>
		public const string FieldCardType = "CardType";
		/// <summary>
		/// LastFourDigits field name constant.
		/// </summary>
		public const string FieldLastFourDigits = "LastFourDigits";
		/// <summary>
		/// SecurityCode field name constant.
		/// </summary>
		public const string FieldSecurityCode = "SecurityCode";
		/// <summary>
		/// ExpirationYear field name constant.
		/// </summary>
		public const string FieldExpirationYear = "ExpirationYear";
		/// <summary>
		/// ExpirationMonth field name constant.
		/// </summary>
		public const string FieldExpirationMonth = "ExpirationMonth";
		/// <summary>
		/// ContactId field name constant.
		/// </summary>
		public const string FieldContactId = "ContactId";
		/// <summary>
		/// Contact field name constant.
		/// </summary>
		public const string FieldContact = "Contact";
		/// <summary>
		/// OrganizationId field name constant.
		/// </summary>
		public const string FieldOrganizationId = "OrganizationId";
		/// <summary>
		/// Organization field name constant.
		/// </summary>
		public const string FieldOrganization = "Organization";
		/// <summary>
		/// AddressId field name constant.
		/// </summary>
		public const string FieldAddressId = "AddressId";
		/// <summary>
		/// Address field name constant.
		/// </summary>
		public const string FieldAddress = "Address";

		#endregion
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CreditCardEntity"/> class.
		/// </summary>
		/// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
		public CreditCardEntity()
			: base(CreditCardEntity.ClassName)
		{
			// Properties must be registered here, because each typed accessor indexes Properties
			// by field name and relies on the entry being present.
			InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreditCardEntity"/> class.
		/// </summary>
		/// <param name="primaryKeyId">The primary key id.</param>
		/// <exception cref="ArgumentException"><c>ArgumentException</c> - primaryKeyId equals null.</exception>
		public CreditCardEntity(PrimaryKeyId primaryKeyId)
			: base(CreditCardEntity.ClassName, primaryKeyId)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreditCardEntity"/> class.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
		public CreditCardEntity(string metaClassName)
			: base(metaClassName)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CreditCardEntity"/> class.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="primaryKeyId">The primary key id.</param>
		/// <exception cref="ArgumentException"><c>ArgumentException</c>.</exception>
		public CreditCardEntity(string metaClassName, PrimaryKeyId primaryKeyId)
			: base(metaClassName, primaryKeyId)
		{
			// Every constructor ends with the same registration, so an entity built through any
			// overload exposes the same set of fields.
			InitializeProperties();
		}

		/// <summary>
		/// Initializes the properties.
		/// </summary>
		protected void InitializeProperties()
		{
			// Every field is registered with a null value before any accessor runs, so the typed
			// getters below can index Properties by name without a missing-key check. The order
			// here matches the constant list and the filter in ExtendedProperties.
			this.Properties.Add(CreditCardEntity.FieldCreated, null);
			this.Properties.Add(CreditCardEntity.FieldModified, null);
			this.Properties.Add(CreditCardEntity.FieldCreatorId, null);
			this.Properties.Add(CreditCardEntity.FieldModifierId, null);
			this.Properties.Add(CreditCardEntity.FieldCreditCardNumber, null);
			this.Properties.Add(CreditCardEntity.FieldCardType, null);
			this.Properties.Add(CreditCardEntity.FieldLastFourDigits, null);
			this.Properties.Add(CreditCardEntity.FieldSecurityCode, null);
			this.Properties.Add(CreditCardEntity.FieldExpirationYear, null);
			this.Properties.Add(CreditCardEntity.FieldExpirationMonth, null);
			this.Properties.Add(CreditCardEntity.FieldContactId, null);
			this.Properties.Add(CreditCardEntity.FieldContact, null);
			this.Properties.Add(CreditCardEntity.FieldOrganizationId, null);
			this.Properties.Add(CreditCardEntity.FieldOrganization, null);
			this.Properties.Add(CreditCardEntity.FieldAddressId, null);
			this.Properties.Add(CreditCardEntity.FieldAddress, null);
		}
		#endregion


		/// <summary>
		/// This is a lazy cache. It is built once from Properties on first read and not rebuilt
		/// when Properties changes afterwards.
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
				// The list is computed only while the cache is null. Assigning null through the
				// setter forces the next read to rebuild it from the current Properties.
				if (_exProperties == null)
				{
					List<EntityObjectProperty> exProps = new List<EntityObjectProperty>();
					foreach (EntityObjectProperty prop in this.Properties)
					{
						// Filter system properties
						switch (prop.Name)
						{
							// This name has no constant in this class but is still treated as a
							// system field, so it never appears among the extended properties.
							case "CreditCardId": continue;
							case CreditCardEntity.FieldCreated: continue;
							case CreditCardEntity.FieldModified: continue;
							case CreditCardEntity.FieldCreatorId: continue;
							case CreditCardEntity.FieldModifierId: continue;
							case CreditCardEntity.FieldCreditCardNumber: continue;
							case CreditCardEntity.FieldCardType: continue;
							case CreditCardEntity.FieldLastFourDigits: continue;
							case CreditCardEntity.FieldSecurityCode: continue;
							case CreditCardEntity.FieldExpirationYear: continue;
							case CreditCardEntity.FieldExpirationMonth: continue;
							case CreditCardEntity.FieldContactId: continue;
							case CreditCardEntity.FieldContact: continue;
							case CreditCardEntity.FieldOrganizationId: continue;
							case CreditCardEntity.FieldOrganization: continue;
							case CreditCardEntity.FieldAddressId: continue;
							case CreditCardEntity.FieldAddress: continue;
							// Anything not listed above counts as an extended property. A field
							// added to InitializeProperties also has to be added here, or it will
							// show up as extended.
							default:
								exProps.Add(prop);
								break;
						}
					}

					// An empty array, not null, is cached when there are no extended properties,
					// so an entity without extras does not rescan on every read.
					_exProperties = exProps.ToArray();
				}

				return _exProperties;
			}
			set
			{
				// The assigned array replaces the computed list as it is and is returned by later
				// reads until it is set again.
				_exProperties = value;
			}
		}
		#region Properties

		/// <summary>
		/// Gets or sets the created date.
		/// </summary>
		/// <value>The created date.</value>
		public DateTime Created
		{
			// Unboxing a null value to a non-nullable DateTime throws, so this getter needs the
			// field to be loaded or assigned first. The same applies to the Guid and int accessors
			// below.
			get { return (DateTime)this.Properties[CreditCardEntity.FieldCreated].Value; }
			set { this.Properties[CreditCardEntity.FieldCreated].Value = value; }
		}

		/// <summary>
		/// Gets or sets the modified date.
		/// </summary>
		/// <value>The modified date.</value>
		public DateTime Modified
		{
			get { return (DateTime)this.Properties[CreditCardEntity.FieldModified].Value; }
			set { this.Properties[CreditCardEntity.FieldModified].Value = value; }
		}

		/// <summary>
		/// Gets or sets the creator id.
		/// </summary>
		/// <value>The creator id.</value>
		public Guid CreatorId
		{
			get { return (Guid)this.Properties[CreditCardEntity.FieldCreatorId].Value; }
			set { this.Properties[CreditCardEntity.FieldCreatorId].Value = value; }
		}

		/// <summary>
		/// Gets or sets the modifier id.
		/// </summary>
		/// <value>The modifier id.</value>
		public Guid ModifierId
		{
			get { return (Guid)this.Properties[CreditCardEntity.FieldModifierId].Value; }
			set { this.Properties[CreditCardEntity.FieldModifierId].Value = value; }
		}

		/// <summary>
		/// Gets or sets the credit card number.
		/// </summary>
		/// <value>The credit card number.</value>
		public string CreditCardNumber
		{
			get { return (string)this.Properties[CreditCardEntity.FieldCreditCardNumber].Value; }
			set { this.Properties[CreditCardEntity.FieldCreditCardNumber].Value = value; }
		}

		/// <summary>
		/// Gets or sets the type of the card.
		/// </summary>
		/// <value>The type of the card.</value>
		public int CardType
		{
			// CardType is non-nullable, so reading it while the field still holds its initial null
			// throws.
			get { return (int)this.Properties[CreditCardEntity.FieldCardType].Value; }
			set { this.Properties[CreditCardEntity.FieldCardType].Value = value; }
		}

		/// <summary>
		/// Gets or sets the last four digits.
		/// </summary>
		/// <value>The last four digits.</value>
		public string LastFourDigits
		{
			get { return (string)this.Properties[CreditCardEntity.FieldLastFourDigits].Value; }
			set { this.Properties[CreditCardEntity.FieldLastFourDigits].Value = value; }
		}

		/// <summary>
		/// Gets or sets the security code.
		/// </summary>
		/// <value>The security code.</value>
		public string SecurityCode
		{
			get { return (string)this.Properties[CreditCardEntity.FieldSecurityCode].Value; }
			set { this.Properties[CreditCardEntity.FieldSecurityCode].Value = value; }
		}

		/// <summary>
		/// Gets or sets the expiration year.
		/// </summary>
		/// <value>The expiration year.</value>
		public int? ExpirationYear
		{
			// The expiration fields are nullable, so a card with no expiry reads back as null
			// instead of throwing.
			get { return (int?)this.Properties[CreditCardEntity.FieldExpirationYear].Value; }
			set { this.Properties[CreditCardEntity.FieldExpirationYear].Value = value; }
		}

		/// <summary>
		/// Gets or sets the expiration month.
		/// </summary>
		/// <value>The expiration month.</value>
		public int? ExpirationMonth
		{
			get { return (int?)this.Properties[CreditCardEntity.FieldExpirationMonth].Value; }
			set { this.Properties[CreditCardEntity.FieldExpirationMonth].Value = value; }
		}

		/// <summary>
		/// Gets or sets the contact id.
		/// </summary>
		/// <value>The contact id.</value>
		public PrimaryKeyId? ContactId
		{
			// The owner keys are nullable, since a card may belong to a contact, an organization
			// or neither.
			get { return (PrimaryKeyId?)this.Properties[CreditCardEntity.FieldContactId].Value; }
			set { this.Properties[CreditCardEntity.FieldContactId].Value = value; }
		}

		/// <summary>
		/// Gets the contact.
		/// </summary>
		/// <value>The contact.</value>
		public string Contact
		{
			// This value has no setter. Links are changed only through ContactId; this property
			// just exposes whatever was loaded into the field.
			get { return (string)this.Properties[CreditCardEntity.FieldContact].Value; }
		}

		/// <summary>
		/// Gets or sets the organization id.
		/// </summary>
		/// <value>The organization id.</value>
		public PrimaryKeyId? OrganizationId
		{
			get { return (PrimaryKeyId?)this.Properties[CreditCardEntity.FieldOrganizationId].Value; }
			set { this.Properties[CreditCardEntity.FieldOrganizationId].Value = value; }
		}

		/// <summary>
		/// Gets the organization.
		/// </summary>
		/// <value>The organization.</value>
		public string Organization
		{
			get { return (string)this.Properties[CreditCardEntity.FieldOrganization].Value; }
		}

		/// <summary>
		/// Gets or sets the address id.
		/// </summary>
		/// <value>The address id.</value>
		public PrimaryKeyId? AddressId
		{
			get { return (PrimaryKeyId?)this.Properties[CreditCardEntity.FieldAddressId].Value; }
			set { this.Properties[CreditCardEntity.FieldAddressId].Value = value; }
		}

		/// <summary>
		/// Gets the address.
		/// </summary>
		/// <value>The address.</value>
		public string Address
		{
			// This value is read-only like Contact and Organization. Change AddressId to relink
			// the card.
			get { return (string)this.Properties[CreditCardEntity.FieldAddress].Value; }
		}

		#endregion
	}
}
