/*
 * Deletes a contact by key in two steps. First, if the contact loads, its preferred billing and
 * shipping address ids are cleared and saved. Then the contact itself is deleted.
 */
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;

namespace Mediachase.Commerce.Manager.Apps.Customer.CommandHandlers
{
	internal static class ContactEntityHelper
	{
		internal static void DeleteContactEntity(PrimaryKeyId key)
		{
			// When Load yields null, the address-clearing step is skipped, but Delete still runs
			// with the same key.
			var contactEntity = (ContactEntity)BusinessManager.Load("Contact", key);
  
			if (contactEntity != null)
			{
				// Stepping down preferred shipping/billing address from contact

				contactEntity.PreferredBillingAddressId = null;
				contactEntity.PreferredShippingAddressId = null;
				BusinessManager.Update(contactEntity);
			}
			
			// Delete contact entity

			BusinessManager.Delete("Contact", key);
		}
	}
}
