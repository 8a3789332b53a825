using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Meta;

using Mediachase.BusinessFoundation.Common;
using Mediachase.Commerce.Customers.Request;
using System.Diagnostics.CodeAnalysis;

namespace Mediachase.Commerce.Customers
{
	/// <summary>
	/// Represent Calretec CustomerContact
	/// </summary>
	public class CustomerContact : ContactEntity
	{
		private List<KeyValuePair<CustomerAddress, eCUD_ChangeState>> _addressesChanges;
		private List<KeyValuePair<CreditCard, eCUD_ChangeState>> _creditCardChanges;

		#region CloneFields
		/// <summary>
		/// Fields searched with Contains when contacts are looked up by pattern; any one of them
		/// matching is enough.
		/// </summary>
		public static IEnumerable<string> TextProperties = new string[]{"FirstName", "FullName", "MiddleName", "LastName", "Email"};

		#endregion


		#region Constructors and Destructors

		public CustomerContact()
		{
		}

		/// <summary>
		/// Creates the instance of object.
		/// </summary>
		/// <returns></returns>
		public static CustomerContact CreateInstance()
		{
			return new CustomerContact();
		}

		/// <summary>
		/// Creates the instance of object.
		/// </summary>
		/// <param name="principal">IPrincipal representing user information.</param>
		/// <returns></returns>
		public static CustomerContact CreateInstance(IPrincipal principal)
		{
			return CreateInstance(principal, null, null);
		}

		/// <summary>
		/// Creates the contact of a membership user, named and keyed by its user name, with its e-mail.
		/// </summary>
		/// <param name="user">The membership user.</param>
		/// <returns></returns>
		public static CustomerContact CreateInstance(System.Web.Security.MembershipUser user)
		{
			if (user == null)
			{
				throw new ArgumentNullException("user");
			}

			return CreateInstance(new GenericPrincipal(new GenericIdentity(user.UserName), null), null, user.Email);
		}

		/// <summary>
		/// Creates the instance of object.
		/// </summary>
		/// <param name="principal">IPrincipal representing user information.</param>
		/// <param name="password">The password.</param>
		/// <param name="email">The email.</param>
		/// <returns></returns>
		public static CustomerContact CreateInstance(IPrincipal principal, string password, string email)
		{
			// A missing principal, identity or empty name is reported as ArgumentNullException on
			// "principal", since the name is used as both FirstName and UserId.
			if ((principal == null) || (principal.Identity == null) || (String.IsNullOrEmpty(principal.Identity.Name)))
			{
				throw new ArgumentNullException("principal");
			}

			// The key is made here rather than by the store, so ContactId and PrimaryKeyId hold
			// the same Guid before the contact is saved.
			PrimaryKeyId contactId = (PrimaryKeyId)Guid.NewGuid();

			CustomerContact contact = CreateInstance();

			contact.PrimaryKeyId = contactId;

			contact["ContactId"] = contactId;
			contact.FirstName = principal.Identity.Name;
			contact.Password = password;
			contact.Email = email;
			
			// UserId is stored in the form MapUserKey gives for the identity name, which is the
			// form a UserId filter must use to find this contact again.
			contact.UserId = _mapUserKey.ToTypedString(principal.Identity.Name);

			return contact;
		}
		#endregion


		#region Properties

		// holds the last resolved preferred shipping address
		private CustomerAddress _preferredShippingAddress;
		/// <summary>
		/// Gets or sets the preferred shipping address.
		/// </summary>
		/// <value>the preferred shipping address.</value>
		public CustomerAddress PreferredShippingAddress
		{
			// Once PreferredShippingAddressId is set the address is looked up again on each read
			// and the cached field is overwritten, with null if no address of the contact has that
			// key; while the id is null the last resolved address is returned.
			get
			{
				CustomerAddress address = _preferredShippingAddress;
				if (PreferredShippingAddressId != null)
				{ 
					address = ContactAddresses.FirstOrDefault(x => x.PrimaryKeyId == PreferredShippingAddressId);
					_preferredShippingAddress = address;
				}

				return address;
			}
			set
			{
				PreferredShippingAddressId = value.PrimaryKeyId;
			}
		}

		// holds the last resolved preferred billing address
		private CustomerAddress _preferredBillingAddress;
		/// <summary>
		/// Gets or sets the preferred billing address.
		/// </summary>
		/// <value>the preferred billing address.</value>
		public CustomerAddress PreferredBillingAddress
		{
			// Same rule as the shipping address: with an id set, each read searches
			// ContactAddresses and replaces the cached value, even with null.
			get
			{
				CustomerAddress address = _preferredBillingAddress;
				if (PreferredBillingAddressId != null)
				{
					address = ContactAddresses.FirstOrDefault(x => x.PrimaryKeyId == PreferredBillingAddressId);
					_preferredBillingAddress = address;
				}

				return address;
			}
			set
			{
				PreferredBillingAddressId = value.PrimaryKeyId;
			}
		}

		/// <summary>
		/// Gets or sets the customer group for customer.
		/// </summary>
		/// <value>The customer group.</value>
		public string CustomerGroup
		{
			get
			{
				return EntityObjectHelper.GetStringEntityEnumProperyValue(this, FieldCustomerGroup);
			}
			set
			{
				EntityObjectHelper.SetStringEntityEnumProperty(this, FieldCustomerGroup, value);
			}
		}

		/// <summary>
		/// Gets the effective customer group.
		/// </summary>
		/// <value>The effective customer group.</value>
		public string EffectiveCustomerGroup
		{
			// A non-empty organization group takes precedence over the contact's own group; an
			// empty or missing one falls back to CustomerGroup.
			get
			{
				if (ContactOrganization != null && !string.IsNullOrEmpty(ContactOrganization.OrgCustomerGroup))
					return ContactOrganization.OrgCustomerGroup;
				return CustomerGroup;
			}
		}

		/// <summary>
		/// Gets the credit cards.
		/// </summary>
		/// <value>The credit cards.</value>
		public IEnumerable<CreditCard> ContactCreditCards
		{
			get
			{
				return CustomerContext.Current.GetContactCreditCards(this);
			}
		}

		/// <summary>
		/// Gets the addresses.
		/// </summary>
		/// <value>The addresses.</value>
		public IEnumerable<CustomerAddress> ContactAddresses
		{
			get
			{
				// A contact without a key has no stored addresses, so no lookup or cache key is
				// made for it.
				if (PrimaryKeyId == null)
				{
					return Enumerable.Empty<CustomerAddress>();
				}

				return CustomerContext.Current.GetContactAddresses(this);
			}
		}

		/// <summary>
		/// Gets the organization.
		/// </summary>
		/// <value>The organization.</value>
		public Organization ContactOrganization
		{
			get
			{
				Organization organization = null;
				if (OwnerId != null)
				{
					organization = CustomerContext.Current.GetOrganizationById(OwnerId.Value);
				}

				return organization;
			}
		}

		/// <summary>
		/// Created on first use; entries are applied in the order added and cleared by SaveChanges.
		/// </summary>
		internal List<KeyValuePair<CustomerAddress, eCUD_ChangeState>> AddressChanges
		{
			get
			{
				return _addressesChanges ??
					(_addressesChanges = new List<KeyValuePair<CustomerAddress, eCUD_ChangeState>>());
			}
		}

		internal List<KeyValuePair<CreditCard, eCUD_ChangeState>> CreditCardChanges
		{
			get
			{
				return _creditCardChanges ??
					(_creditCardChanges = new List<KeyValuePair<CreditCard, eCUD_ChangeState>>());
			}
		}

		#endregion


		#region Public Methods
		/// <summary>
		/// Updates the contact address.
		/// </summary>
		/// <param name="address">The address.</param>
		public void UpdateContactAddress( CustomerAddress address )
		{
			// Nothing is written here; the address is only queued with its change state until
			// SaveChanges runs.
			if (address == null)
				throw new ArgumentNullException("address");
			address.ContactId = PrimaryKeyId;
			AddressChanges.Add(new KeyValuePair<CustomerAddress, eCUD_ChangeState>(address, eCUD_ChangeState.Update));
		}

		/// <summary>
		/// Adds the contact address.
		/// </summary>
		/// <param name="address">The address.</param>
		public void AddContactAddress( CustomerAddress address )
		{
			if (address == null)
				throw new ArgumentNullException("address");

			// ContactId may be null at this point for an unsaved contact; SaveChanges stamps the
			// final key before writing.
			address.ContactId = PrimaryKeyId;
			AddressChanges.Add(new KeyValuePair<CustomerAddress, eCUD_ChangeState>(address, eCUD_ChangeState.Create));
		}

		/// <summary>
		/// Deletes the contact address.
		/// </summary>
		/// <param name="address">The address.</param>
		public void DeleteContactAddress( CustomerAddress address )
		{
			if ( address == null )
				throw new ArgumentNullException( "address" );
			// A queued delete still has its ContactId reset to the contact key in SaveChanges
			// before the delete is issued.
			AddressChanges.Add( new KeyValuePair<CustomerAddress, eCUD_ChangeState>( address, eCUD_ChangeState.Delete ) );
		}

		/// <summary>
		/// Updates the credit card.
		/// </summary>
		/// <param name="creditCard">The credit card.</param>
		public void UpdateCreditCard(CreditCard creditCard)
		{
			if (creditCard == null)
				throw new ArgumentNullException("creditCard");
			creditCard.ContactId = PrimaryKeyId;
			CreditCardChanges.Add(new KeyValuePair<CreditCard, eCUD_ChangeState>(creditCard, eCUD_ChangeState.Update));
		}

		/// <summary>
		/// Adds the credit card.
		/// </summary>
		/// <param name="creditCard">The credit card.</param>
		public void AddCreditCard(CreditCard creditCard)
		{
			// Adding the same card twice queues two creates; the queue does not merge duplicates.
			if (creditCard == null)
				throw new ArgumentNullException("creditCard");
			creditCard.ContactId = PrimaryKeyId;
			CreditCardChanges.Add(new KeyValuePair<CreditCard, eCUD_ChangeState>(creditCard, eCUD_ChangeState.Create));
		}

		/// <summary>
		/// Deletes the credit card.
		/// </summary>
		/// <param name="creditCard">The credit card.</param>
		public void DeleteCreditCard(CreditCard creditCard)
		{
			if (creditCard == null)
				throw new ArgumentNullException("creditCard");
			creditCard.ContactId = PrimaryKeyId;
			CreditCardChanges.Add(new KeyValuePair<CreditCard, eCUD_ChangeState>(creditCard, eCUD_ChangeState.Delete));
		}

		/// <summary>
		/// Saves the changes.
		/// </summary>
		/// <returns></returns>
		public CustomerContact SaveChanges()
		{
			CustomerContact retVal = this;
			bool isNew = false;
			// A contact counts as new when it has no key or when no stored contact is found for
			// its key, so a contact given a key up front by CreateInstance is still created, not
			// updated.
			if ((PrimaryKeyId == null) || (CustomerContext.Current.GetContactById((Guid)(PrimaryKeyId.Value)) == null))
				isNew = true;

			// All address, card and contact writes below run in one transaction; if any call
			// throws before Commit, disposing the scope leaves none of them committed.
			using (TransactionScope tran = DataContext.Current.BeginTransaction())
			{
				if (isNew)
				{
					// The contact is created before its dependents so that retVal.PrimaryKeyId
					// holds the key that every queued address and card is stamped with below.
					retVal.PrimaryKeyId = BusinessManager.Create(this);
				}

				foreach (KeyValuePair<CustomerAddress, eCUD_ChangeState> pair in AddressChanges)
				{
					CustomerAddress address = pair.Key;
					// The key is stamped again here because items queued while the contact had no
					// key still carry a null ContactId.
					address.ContactId = retVal.PrimaryKeyId;
					switch (pair.Value)
					{
						case eCUD_ChangeState.Create:
							BusinessManager.Create(address);
							break;
						case eCUD_ChangeState.Delete:
							BusinessManager.Delete(address);
							break;
						case eCUD_ChangeState.Update:
							BusinessManager.Update(address);
							break;
					}
				}

				// The queue is cleared only after every item has run, so an exception leaves the
				// queued changes in place for a later call.
				AddressChanges.Clear();

				foreach (KeyValuePair<CreditCard, eCUD_ChangeState> pair in CreditCardChanges)
				{
					CreditCard cc = pair.Key;
					cc.ContactId = retVal.PrimaryKeyId;
					switch (pair.Value)
					{
						case eCUD_ChangeState.Create:
							BusinessManager.Create(cc);
							break;
						case eCUD_ChangeState.Delete:
							BusinessManager.Delete(cc);
							break;
						case eCUD_ChangeState.Update:
							BusinessManager.Update(cc);
							break;
					}
				}

				CreditCardChanges.Clear();

				// An existing contact is updated last, after its dependents, still inside the same
				// transaction.
				if (!isNew)
				{
					BusinessManager.Update(this);
				}

				// Without this call the scope ends uncommitted and every write made above is not
				// kept.
				tran.Commit();
			}

			return retVal;
		}

		/// <summary>
		/// Deletes the customer contact. (including all children)
		/// </summary>
		public void DeleteWithAllDependents()
		{
			// PrimaryKeyId.Value is read directly, so the contact must already have a key.
			this.DeleteCustomerContact(this.PrimaryKeyId.Value, eRelatedEntityDeleteMode.Delete);
		}

		/// <summary>
		/// Deletes the customer contact. (detaching dependent entities)
		/// </summary>
		public void DeleteCustomerContactOnly()
		{
			this.DeleteCustomerContact(this.PrimaryKeyId.Value, eRelatedEntityDeleteMode.Detach);
		}

		private void DeleteCustomerContact(PrimaryKeyId custId, eRelatedEntityDeleteMode deleteMode)
		{
			// The delete mode decides the dependents: Delete removes them with the contact, Detach
			// keeps them.
			Request.DeleteEntityWithDependsRequest request = new Request.DeleteEntityWithDependsRequest(this.MetaClassName, custId, deleteMode);
			BusinessManager.Execute(request);
		}
		#endregion

		#region Static Methods
		private static MapUserKey _mapUserKey = new MapUserKey();
		#endregion


		/// <summary>
		/// Change state of an address or card queued on a contact until SaveChanges.
		/// </summary>
		internal enum eCUD_ChangeState
		{
			Create,
			Update,
			Delete
		}

		public enum eContactGroup
		{
			[MetaEnumItemName("Customer")]
			Customer = 1,
			[MetaEnumItemName("Partner")]
			Partner = 2,
			[MetaEnumItemName("Distributor")]
			Distributor = 3
		}

	}
}
