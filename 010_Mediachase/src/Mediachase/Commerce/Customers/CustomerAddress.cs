using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Common;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Customers
{
	public class CustomerAddress : AddressEntity
	{
		/// <summary>
		/// These fields take part in Equals. Adding or removing a name changes which addresses
		/// count as duplicates.
		/// </summary>
		static public IEnumerable<string> EqualityUsingProperties = new List<string>()
		{
			AddressEntity.FieldCity,
			AddressEntity.FieldCountryCode,
			AddressEntity.FieldCountryName,
			AddressEntity.FieldDaytimePhoneNumber,
			AddressEntity.FieldEveningPhoneNumber,
			AddressEntity.FieldFirstName,
			AddressEntity.FieldLastName,
			AddressEntity.FieldLine1,
			AddressEntity.FieldLine2,
			AddressEntity.FieldPostalCode,
			AddressEntity.FieldRegionCode,
			AddressEntity.FieldRegionName
		};

		/// <summary>
		/// Protected constructor.
		/// </summary>
		protected CustomerAddress()
		{}

		/// <summary>
		/// Creates new instance of <see cref="CustomerAddress"/>.
		/// </summary>
		/// <returns></returns>
		public static CustomerAddress CreateInstance()
		{
			// New instances always start as Public, so a freshly created address never has an
			// unset type.
			return new CustomerAddress() { AddressType = CustomerAddressTypeEnum.Public };
		}

		#region Properties

		/// <summary>
		/// Gets the Id of the current item.
		/// </summary>
		/// <value>The Id of the current item.</value>
		public PrimaryKeyId AddressId
		{
			get { return (PrimaryKeyId)this.PrimaryKeyId; }
			set { this.PrimaryKeyId = value; }
		}

		/// <summary>
		/// Gets or sets the type of the address.
		/// </summary>
		/// <value>The type of the address.</value>
		public CustomerAddressTypeEnum AddressType
		{
			get
			{
				var x = base.AddressType;
				// The stored value is a meta multi-select value and is converted here to the
				// managed enum.
				return EntityObjectHelper.MetaMultiSelectedEnumValueToManagedEnumValue<CustomerAddressTypeEnum>(x);
			}
			set
			{
				base.AddressType = EntityObjectHelper.ManagedEnumValueToMetaMultiSelectEnumValue<CustomerAddressTypeEnum>(value);
			}
		}

		#endregion

		#region Custom Code
		
        // Use this to implement comparisons between CustomerAddresses (among other things)
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // The base comparison is tried first. The field-by-field check runs only when it
            // fails, so two addresses with different ids can still be equal by content.
            bool addrEqual = base.Equals(obj);
            if (!addrEqual)
            {
                // Compare commonly-editable values from the dialog box, but exclude values that are to do with bookkeeping,
                // such as the AddressId.
                CustomerAddress custAddr = obj as CustomerAddress;
                if (custAddr != null)
                {
                    // Fields are compared case-insensitively, and null equals empty. For example,
                    // "Main St" and "MAIN ST" match, and a null Line2 matches "".
                    addrEqual =
                            EqualityUsingProperties.All(x =>
                                AddressStringsEqual(custAddr[x] as string, this[x] as string));
                }
            }

            return addrEqual;
        }

        // A CustomerAddress may be placed in a hash table, so we need to generate a corresponding hash code
        public override int GetHashCode()
        {
            // This combines the field hashes with a seed of 29 and a multiplier of 37. Integer
            // overflow wraps silently in the default unchecked context.
            return (((((((((((29 * 37) + GetSafeHashCode(this.City)) * 37 +
                GetSafeHashCode(this.CountryCode)) * 37 + GetSafeHashCode(this.DaytimePhoneNumber)) * 37 +
                GetSafeHashCode(this.EveningPhoneNumber)) * 37 + GetSafeHashCode(this.FirstName)) * 37 +
                GetSafeHashCode(this.LastName)) * 37 + GetSafeHashCode(this.Line1)) * 37 + GetSafeHashCode(this.Line2)) * 37 +
                GetSafeHashCode(this.PostalCode)) * 37 + GetSafeHashCode(this.RegionCode)) * 37 + GetSafeHashCode(this.RegionName);
        }

        private int GetSafeHashCode(string s)
        {
            // A null or empty field contributes 0, so missing values do not throw, and case is ignored.
            return String.IsNullOrEmpty(s) ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(s);
        }

        public static CustomerAddress CreateForApplication()
        {
	        var itemToAdd = CreateInstance();
	        // The key is assigned on the client, so the id is known before the address is saved.
	        itemToAdd.PrimaryKeyId = (PrimaryKeyId)Guid.NewGuid();
			// The same id is mirrored into the AddressId field so both hold one value.
			itemToAdd["AddressId"] = itemToAdd.PrimaryKeyId;            

            return itemToAdd;
        }

        /// <summary>
        /// Creates an address; addresses no longer belong to an application, so the id is not stored.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        public static CustomerAddress CreateForApplication(Guid applicationId)
        {
            return CreateForApplication();
        }

        /// <summary>
        /// Deletes this address
        /// </summary>
        public static void Delete(PrimaryKeyId addressId)
        {
			// Clearing the contacts' references and deleting the address run in one transaction,
			// so either everything is applied or nothing is.
			TransactionScope cs = DataContext.Current.BeginTransaction();
			try
			{
				// Clear billing address for all contacts
				FilterElementCollection fec = new FilterElementCollection();
				// Contacts that point at the address as preferred billing are unlinked first, so
				// no contact is left referencing a deleted address.
				fec.Add(FilterElement.EqualElement(ContactEntity.FieldPreferredBillingAddressId, addressId));
				foreach (EntityObject cust in BusinessManager.List(ContactEntity.ClassName, fec.ToArray()))
				{
					ContactEntity customerToUpdate = (ContactEntity)cust;
					customerToUpdate.PreferredBillingAddressId = null;
					BusinessManager.Update(customerToUpdate);
				}
				// Clear shipping address for all contacts
				fec = new FilterElementCollection();
				fec.Add(FilterElement.EqualElement(ContactEntity.FieldPreferredShippingAddressId, addressId));
				foreach (EntityObject cust in BusinessManager.List(ContactEntity.ClassName, fec.ToArray()))
				{
					ContactEntity customerToUpdate = (ContactEntity)cust;
					customerToUpdate.PreferredShippingAddressId = null;
					BusinessManager.Update(customerToUpdate);
				}

				// Now we can delete address
				BusinessManager.Delete(CustomerAddress.ClassName, addressId);

				// If any step throws, Commit is skipped and disposing the scope ends the
				// transaction without committing it.
				cs.Commit();
			}
			finally
			{
				if (cs != null)
					cs.Dispose();
			}
        }

        /// <summary>
        /// Deletes this address
        /// </summary>
        public void Delete()
        {
            // An address that was never saved has no key, so deleting it does nothing. Unlike the
            // static overload, this one does not clear contact preferences.
            if (this.PrimaryKeyId != null)
                BusinessManager.Delete(CustomerAddress.ClassName, (PrimaryKeyId) this.PrimaryKeyId);
        }
        
        private static bool AddressStringsEqual(string str1, string str2)
        {
            return (String.IsNullOrEmpty(str1) && String.IsNullOrEmpty(str2) ||
                (String.Compare(str1, str2, StringComparison.OrdinalIgnoreCase) == 0));
        }

        /// <summary>
        /// Returns the address as a string.
        /// </summary>
        /// <returns>An <see cref="string"/> object that contains the address.</returns>
        public string GetAddressString()
        {
            StringBuilder addressString = new StringBuilder();
            // FirstName and LastName always form the first line. A null value prints as empty,
            // leaving only the separating space.
            addressString.AppendFormat("{0} {1}\n", this.FirstName, this.LastName);
            addressString.AppendFormat("{0}\n", this.Line1);
            // Line2 is skipped when empty, so there is no blank line in the output. Example: "Ann
            // Lee\n1 Main St\nOslo, , 0150\nNorway".
            if (!String.IsNullOrEmpty(this.Line2))
                addressString.AppendFormat("{0}\n", this.Line2);
            addressString.AppendFormat("{0}, {1}, {2}\n", this.City, this.RegionName, this.PostalCode);
            addressString.AppendFormat("{0}", this.CountryName);

            return addressString.ToString();
        }

        /// <summary>
        /// Copies the customer address to order address.
        /// </summary>
        /// <param name="customerAddress">The customer address.</param>
        /// <param name="orderAddress">The order address.</param>
        public static void CopyCustomerAddressToOrderAddress(AddressEntity customerAddress, OrderAddress orderAddress)
        {
            // Fields are copied one by one onto the order address. A field added to addresses must
            // be added here to reach orders.
            orderAddress.Name = customerAddress.Name;
            orderAddress.City = customerAddress.City;
            orderAddress.CountryCode = customerAddress.CountryCode;
            orderAddress.CountryName = customerAddress.CountryName;
            orderAddress.DaytimePhoneNumber = customerAddress.DaytimePhoneNumber;
            orderAddress.Email = customerAddress.Email;
            orderAddress.EveningPhoneNumber = customerAddress.EveningPhoneNumber;
            orderAddress.FirstName = customerAddress.FirstName;
            orderAddress.LastName = customerAddress.LastName;
            orderAddress.Line1 = customerAddress.Line1;
            orderAddress.Line2 = customerAddress.Line2;
            orderAddress.PostalCode = customerAddress.PostalCode;
            orderAddress.RegionName = customerAddress.RegionName;
            orderAddress.RegionCode = customerAddress.RegionCode;
            orderAddress.State = customerAddress.State;
        }

		#endregion
	}
}
