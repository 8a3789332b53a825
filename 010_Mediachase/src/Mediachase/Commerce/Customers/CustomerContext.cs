using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Principal;

using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using EPiServer.ServiceLocation;
using EPiServer.Security;
using Mediachase.Commerce.Security;

namespace Mediachase.Commerce.Customers
{
	/// <summary>
	/// Facade class for all customer related entity operations
	/// </summary>
	public class CustomerContext
	{
		private static readonly MapUserKey _mapUserKey = new MapUserKey();

		/// <summary>
		/// Gets the shared customer context.
		/// </summary>
		public static CustomerContext Current { get; } = new CustomerContext();

		private readonly CustomerOptions _customerOptions;

		/// <summary>
		/// Creates a customer context with the registered customer options.
		/// </summary>
		public CustomerContext() : this(ServiceLocator.Current.GetInstance<CustomerOptions>())
		{

		}

		/// <summary>
		/// Creates a customer context with the given customer options.
		/// </summary>
		/// <param name="customerOptions">The customer options.</param>
		public CustomerContext(CustomerOptions customerOptions)
		{
			_customerOptions = customerOptions;
		}

		#region Current user helpers
		/// <summary>
		/// Returns CustomerContact object of current user
		/// </summary>
		public CustomerContact CurrentContact
		{
			get
			{
				// With no current principal this returns null instead of throwing.
				IPrincipal currentPrincipal = PrincipalInfo.CurrentPrincipal;
				return currentPrincipal != null ? currentPrincipal.GetCustomerContact() : null;
			}
		}

		/// <summary>
		/// Returns first name of a current user
		/// </summary>
		public string CurrentContactName
		{
			get
			{
				CustomerContact contact = CurrentContact;
				// Empty string, not null, when there is no current contact.
				return contact != null ? contact.FirstName : String.Empty;
			}
		}

		/// <summary>
		/// Returns unique id of a current user
		/// </summary>
		public Guid CurrentContactId
		{
			get
			{
				// Unlike CurrentContact, there is no null check on the principal here.
				return PrincipalInfo.CurrentPrincipal.GetContactId();
			}
		}

		/// <summary>
		/// All cached reads go through here; load runs only when nothing is cached under the key,
		/// and its result is kept for the given timeout.
		/// </summary>
		private static T ExecuteThroughCache<T>(string key, TimeSpan timeout, Func<T> load) where T : class
		{
			return CustomersCache.ReadThrough<T>(key, null, timeout, load);
		} 
		#endregion

		#region Organizations
		/// <summary>
		/// Returns all of the organizations defined in the system
		/// </summary>
		/// <returns></returns>
		public IEnumerable<Organization> GetOrganizations()
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Organization", String.Empty, "GetAllOrganization", String.Empty),
				_customerOptions.Cache.OrganizationCollectionCacheExpiration,
				InnerGetAllOrganization);
		}

		/// <summary>
		/// Inners the get all organization.
		/// </summary>
		/// <returns></returns>
		private IEnumerable<Organization> InnerGetAllOrganization()
		{
			// An empty filter array lists every organization.
			return BusinessManager.List("Organization", new FilterElement[] { }).OfType<Organization>().ToList();
		}

		/// <summary>
		/// Returns all of the Customer Contacts in the given organization
		/// </summary>
		/// <param name="organisation">The organisation.</param>
		/// <returns></returns>
		public IEnumerable<CustomerContact> GetCustomerContactsInOrganization(Organization organisation)
		{
			// The organization key is part of the cache key, so each organization's contacts are
			// cached separately.
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Organization", "Contact", "GetAllCustomerContactsInOrganization", organisation.PrimaryKeyId.ToString()),
				_customerOptions.Cache.ContactCollectionCacheExpiration,
				() => InnerGetAllCustomerContactsInOrganization(organisation));
		}

		/// <summary>
		/// Inners the get all customer contacts in organization.
		/// </summary>
		/// <param name="org">The org.</param>
		/// <returns></returns>
		private IEnumerable<CustomerContact> InnerGetAllCustomerContactsInOrganization(Organization org)
		{
            // Contacts belong to an organization through OwnerId, the same field
            // ContactOrganization reads.
            FilterElement fe = new FilterElement("OwnerId", FilterElementType.Equal, org.PrimaryKeyId);
			return BusinessManager.List("Contact", new FilterElement[] { fe }).OfType<CustomerContact>().ToList();
		}

		/// <summary>
		/// Returns all of the adddresses in the given organization
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <returns></returns>
		public IEnumerable<CustomerAddress> GetAddressesInOrganization(Organization organization)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Organization", "Address", "GetAllAddressesInOrganization", organization.PrimaryKeyId.ToString()),
				_customerOptions.Cache.AddressCollectionCacheExpiration,
				() => InnerGetAllAddressesInOrganization(organization));
		}

		/// <summary>
		/// Inners the get all addresses in organization.
		/// </summary>
		/// <param name="org">The org.</param>
		/// <returns></returns>
		private IEnumerable<CustomerAddress> InnerGetAllAddressesInOrganization(Organization org)
		{
            FilterElement fe = new FilterElement("OrganizationId", FilterElementType.Equal, org.PrimaryKeyId);
			return BusinessManager.List("Address", new FilterElement[] { fe }).OfType<CustomerAddress>().ToList();
		}

		/// <summary>
		/// Returns all of the credit cards of the given organization
		/// </summary>
		/// <param name="organization">The organization.</param>
		/// <returns></returns>
		public IEnumerable<CreditCard> GetOrganizationCreditCards(Organization organization)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Organization", "CreditCard", "GetAllOrganizationCreditCards", organization.PrimaryKeyId.ToString()),
				_customerOptions.Cache.CreditCardCollectionCacheExpiration,
				() => InnerGetAllOrganizationCreditCards(organization));
		}

		/// <summary>
		/// Inners the get all organization credit cards.
		/// </summary>
		/// <param name="org">The org.</param>
		/// <returns></returns>
		private IEnumerable<CreditCard> InnerGetAllOrganizationCreditCards(Organization org)
		{
            FilterElement fe = new FilterElement("OrganizationId", FilterElementType.Equal, org.PrimaryKeyId);
			return BusinessManager.List("CreditCard", new FilterElement[] { fe }).OfType<CreditCard>().ToList();
		}

		/// <summary>
		/// Return the Organization by the given organization Id.
		/// </summary>
		/// <param name="orgId">The org id.</param>
		/// <returns></returns>
		/// <example>
		/// <code>
		/// CustomerContext cc = CustomerContext.Current;
		/// Organization organization = cc.GetOrganizationById("PrimaryKeyIdString");
		/// </code>
		/// </example>
		public virtual Organization GetOrganizationById(string orgId)
		{
			Organization retVal = null;

			PrimaryKeyId pk;
			// A string that does not parse as a key gives null without touching the cache or the
			// store.
			if (PrimaryKeyId.TryParse(orgId, out pk))
			{
				retVal = GetOrganizationById(pk);
			}

			return retVal;
		}

		/// <summary>
		/// Return the Organization by the given organization primary key value.
		/// </summary>
		/// <param name="orgId">The org id.</param>
		/// <returns></returns>
		public virtual Organization GetOrganizationById(PrimaryKeyId orgId)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Organization", String.Empty, "GetOrganizationById", orgId.ToString()),
				_customerOptions.Cache.OrganizationCacheExpiration,
				() => InnerGetOrganizationById(orgId));
		}

		private Organization InnerGetOrganizationById(PrimaryKeyId orgId)
		{
			// A missing organization is returned as null instead of throwing, so callers must
			// check for null.
			try
			{ 
				return BusinessManager.Load("Organization", orgId) as Organization;
			}
			catch (ObjectNotFoundException) { }
			
			return null;
		}

		/// <summary>
		/// Return Organization Collection based on pattern
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <returns></returns>
		public IEnumerable<Organization> GetOrganizationsByPattern(string pattern)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Organization", String.Empty, "GetOrganizationsByPattern", pattern),	
				_customerOptions.Cache.OrganizationCollectionCacheExpiration,
				() => InnerGetOrganizationsByPattern(pattern));
		}

		private IEnumerable<Organization> InnerGetOrganizationsByPattern(string pattern)
		{
			FilterElement[] fec = new FilterElement[] { };
			// A null or empty pattern applies no filter and returns every organization.
			if (!String.IsNullOrEmpty(pattern))
			{
				// One Contains condition per text property, joined by OR, so a match in any single
				// field includes the organization.
				OrBlockFilterElement fecLevel1 = new OrBlockFilterElement(
					Organization.TextProperties.Select(
						x => new FilterElement(
							x,
							FilterElementType.Contains,
							pattern))
						.ToArray());

				fec = new FilterElement[] { fecLevel1 };
			}

			return BusinessManager.List("Organization", fec).OfType<Organization>().ToList();
		} 
		#endregion

		#region Contacts
		/// <summary>
		/// Returns list of CustomerContacts 
		/// </summary>
		/// <param name="startIndex">The start index.</param>
		/// <param name="recordsToRetrieve">The records to retrieve.</param>
		/// <returns></returns>
		public IEnumerable<CustomerContact> GetContacts(int startIndex, int recordsToRetrieve)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", string.Empty, $"GetContacts:{startIndex}:{recordsToRetrieve}", string.Empty),
				_customerOptions.Cache.ContactCollectionCacheExpiration,
				() => GetContactsByPagingInternal(startIndex, recordsToRetrieve));
        }

		/// <summary>
		/// Returns list of CustomerContacts
		/// </summary>
		/// <param name="fromDate">From date.</param>
		/// <param name="toDate">To date.</param>
		/// <param name="startIndex">The start index.</param>
		/// <param name="recordsToRetrieve">The records to retrieve.</param>
		/// <returns></returns>
		public IEnumerable<CustomerContact> GetContacts(DateTime fromDate, DateTime toDate, int startIndex, int recordsToRetrieve)		
		{
			// The two blocks together keep contacts whose Modified lies between fromDate and
			// toDate, both ends included.
			List<FilterElement> fc = new List<FilterElement>();
			fc.Add(new AndBlockFilterElement(new FilterElement[] { new FilterElement("Modified", FilterElementType.GreaterOrEqual, fromDate) }));
			fc.Add(new AndBlockFilterElement(new FilterElement[] { new FilterElement("Modified", FilterElementType.LessOrEqual, toDate) }));

			// This overload reads the store each time; the date range is not cached.
			return BusinessManager.List(
				"Contact", 
				fc.ToArray(), 
				new SortingElement[] { new SortingElement("Modified", SortingElementType.Asc) }, 
				startIndex, 
				recordsToRetrieve)
				.OfType<CustomerContact>()
				.ToList();
		}

		/// <summary>
		/// Inners the get all contacts.
		/// </summary>
		/// <returns></returns>
		private IEnumerable<CustomerContact> GetAllContactsInternal()
		{
			return BusinessManager.List("Contact", new FilterElement[] { }).OfType<CustomerContact>().ToList();
		}

		/// <summary>
		/// Inners the get contacts by paging.
		/// </summary>
		/// <param name="startIndex">The start index.</param>
		/// <param name="recordsToRetrieve">The records to retrieve.</param>
		/// <returns></returns>
		private IEnumerable<CustomerContact> GetContactsByPagingInternal(int startIndex, int recordsToRetrieve)
		{
			// No sort order is given, so which contacts fall on a page depends on the store's
			// default order.
			return BusinessManager.List("Contact", new FilterElement[] { }, new SortingElement[] { }, startIndex, recordsToRetrieve).OfType<CustomerContact>().ToList();
		}

		/// <summary>
		/// Returns Contact Collection based on pattern
		/// </summary>
		/// <param name="pattern">The pattern.</param>
		/// <returns></returns>
		public IEnumerable<CustomerContact> GetContactsByPattern(string pattern)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", String.Empty, "GetContactsByPattern", pattern),
				_customerOptions.Cache.ContactCollectionCacheExpiration,
				() => InnerGetContactsByPattern(pattern));
		}

		private IEnumerable<CustomerContact> InnerGetContactsByPattern(string pattern)
		{
			// Unlike the organization search, the pattern is always applied, even when empty.
			OrBlockFilterElement fecLevel1 = new OrBlockFilterElement(
				CustomerContact.TextProperties.Select(
					x => new FilterElement(
						x,
						FilterElementType.Contains,
						pattern))
					.ToArray());

			FilterElement[] fec = new FilterElement[] { fecLevel1 };

			return BusinessManager.List("Contact", fec).OfType<CustomerContact>().ToList();
		}

		/// <summary>
		/// Gets the contact by id.
		/// </summary>
		/// <param name="contactId">The contact id.</param>
		/// <returns></returns>
		public virtual CustomerContact GetContactById(Guid contactId)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", String.Empty, "GetContactById", contactId.ToString()),
				_customerOptions.Cache.ContactCacheExpiration,
				() => InnerGetContactById(contactId));
		}

		private CustomerContact InnerGetContactById(Guid contactId)
		{
			// A contact that does not exist comes back as null, and SaveChanges relies on this to
			// tell new from existing contacts.
			try
			{
				return BusinessManager.Load("Contact", (PrimaryKeyId)contactId) as CustomerContact;
			}
			catch (ObjectNotFoundException) { }
			return null;			
		}

		/// <summary>
		/// Gets the contact by user id.
		/// </summary>
		/// <param name="userId">The user id.</param>
		/// <returns>CustomerContact object with UserId equal to the one passed in parameter.</returns>
		public virtual CustomerContact GetContactByUserId(string userId)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", String.Empty, "GetContactById", userId),
				_customerOptions.Cache.ContactCacheExpiration,
				() => InnerGetContactByUserId(userId));
		}

		private CustomerContact InnerGetContactByUserId(string userId)
		{
			try
			{
				FilterElement fe = new FilterElement("UserId", FilterElementType.Equal, userId);
				// When several contacts share a UserId only the first listed is returned.
				return BusinessManager.List("Contact", new FilterElement[] { fe }).OfType<CustomerContact>().FirstOrDefault();
			}
			catch (ObjectNotFoundException) { }
			return null;
		}

		/// <summary>
		/// Gets the contact of a membership user, the one whose UserId is the user's typed user name.
		/// </summary>
		/// <param name="user">The membership user.</param>
		/// <returns>The contact, or <c>null</c> if the user is <c>null</c> or has no contact.</returns>
		public virtual CustomerContact GetContactForUser(System.Web.Security.MembershipUser user)
		{
			return user == null ? null : GetContactByUserId(_mapUserKey.ToTypedString(user.UserName));
		}

		/// <summary>
		/// Gets the membership user of a contact.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <returns>The user, or <c>null</c> if the contact is <c>null</c>, has no user or its user does not exist.</returns>
		public virtual System.Web.Security.MembershipUser GetUserForContact(CustomerContact contact)
		{
			var userName = contact == null ? null : _mapUserKey.FromTypedString(contact.UserId);
			return string.IsNullOrEmpty(userName) ? null : System.Web.Security.Membership.GetUser(userName);
		}

		/// <summary>
		/// Gets the membership user of the contact with the given id.
		/// </summary>
		/// <param name="contactId">The contact id.</param>
		public virtual System.Web.Security.MembershipUser GetUserForContactId(PrimaryKeyId contactId)
		{
			return GetUserForContact(GetContactById(contactId));
		}

		/// <summary>
		/// Returns all contacts.
		/// </summary>
		public IEnumerable<CustomerContact> GetAllContacts()
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", string.Empty, "GetAllContacts", string.Empty),
				_customerOptions.Cache.ContactCollectionCacheExpiration,
				() => BusinessManager.List("Contact", new FilterElement[] { }).OfType<CustomerContact>().ToList());
		}

		/// <summary>
		/// Gets the addresses by contact id.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <returns></returns>
		public IEnumerable<CustomerAddress> GetContactAddresses(CustomerContact contact)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", "Address", "GetAllContactAddresses", contact.PrimaryKeyId.ToString()),
				_customerOptions.Cache.AddressCollectionCacheExpiration,
				() => InnerGetAllContactAddresses(contact));
		}

		private IEnumerable<CustomerAddress> InnerGetAllContactAddresses(CustomerContact contact)
		{
            // Addresses are matched on ContactId, the value SaveChanges stamps on each queued
            // address.
            FilterElement fe = new FilterElement("ContactId", FilterElementType.Equal, contact.PrimaryKeyId);
			return BusinessManager.List("Address", new FilterElement[] { fe }).OfType<CustomerAddress>().ToList();
		} 

		/// <summary>
		/// Gets the credit cards by contact id.
		/// </summary>
		/// <param name="contact">The contact.</param>
		/// <returns></returns>
		public IEnumerable<CreditCard> GetContactCreditCards(CustomerContact contact)
		{
			return ExecuteThroughCache(
				CustomersCache.CreateCacheKey("Contact", "CreditCard", "GetAllContactCreditCards", contact.PrimaryKeyId.ToString()),
				_customerOptions.Cache.CreditCardCollectionCacheExpiration,
				() => InnerGetAllContactCreditCards(contact));
		}

		private IEnumerable<CreditCard> InnerGetAllContactCreditCards(CustomerContact contact)
		{
            FilterElement fe = new FilterElement("ContactId", FilterElementType.Equal, contact.PrimaryKeyId);
			return BusinessManager.List("CreditCard", new FilterElement[] { fe }).OfType<CreditCard>().ToList();
		}
		#endregion

		/// <summary>
		/// Determines whether the specified contact pk is an admin contact.
		/// </summary>
		/// <param name="contactPk">The contact pk.</param>
		/// <returns>
		/// 	Always <c>false</c>.
		/// </returns>
		public bool IsAdminContact(PrimaryKeyId contactPk)
		{
            // Every key is answered false; no admin check is made.
            return false;
		}
	}
}
