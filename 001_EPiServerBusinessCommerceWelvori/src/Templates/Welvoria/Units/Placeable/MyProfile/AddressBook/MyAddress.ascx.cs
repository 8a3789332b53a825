/*
 * Lists all of the customer's addresses in a ListView and handles its delete command. A delete
 * looks the row's data key up in CustomerAddressList. If the address is the contact's preferred
 * billing or shipping address, that preference is cleared first. The address is then deleted and
 * the user is redirected to the same URL, so the list is rebound from fresh data.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook
{
	public class MyAddressList : AddressBookControlBase
	{
		protected ListView AddressItemList;

		/// <summary>
		/// Marks only the final row. With three addresses, the row at index 2 gives 3 == 3 and gets
		/// the last-row class, while rows 0 and 1 get an empty string.
		/// </summary>
		protected string GetLineCssClass(ListViewDataItem listViewDataItem)
		{
			return CustomerAddressList.Count() != listViewDataItem.DataItemIndex + 1 ?
				string.Empty : "enoAddressLastRow";
		}

		protected override void OnInit(EventArgs e)
		{
			// The handler is hooked in OnInit, before postback events are raised, so the delete
			// command finds it.
			AddressItemList.ItemDeleting += AddressItemList_ItemDeleting;
			base.OnInit(e);
		}

		void AddressItemList_ItemDeleting(object sender, ListViewDeleteEventArgs e)
		{
			var dataKey = AddressItemList.DataKeys[e.ItemIndex];
			// A missing key, or an address no longer in the list, cancels the delete and leaves
			// everything unchanged.
			if (dataKey == null)
			{
				e.Cancel = true;
				return;
			}

			var customerAddress = CustomerAddressList
				.Where(c => c.AddressId == (PrimaryKeyId)dataKey.Value).FirstOrDefault();

			if (customerAddress == null)
			{
				e.Cancel = true;
				return;
			}

			var deletingAddressId = customerAddress.AddressId;

			//set nulll to Preferred billing and shipping address if it is deleted
			if (CurrentCustomerContact != null 
				&& DefaultBillingAddress != null
				&& deletingAddressId.Equals(DefaultBillingAddress.AddressId))
			{
				// Each preferred reference is cleared and saved before the address itself is
				// deleted. When one address is both defaults, both blocks run.
				CurrentCustomerContact.PreferredBillingAddressId = null;
				CurrentCustomerContact.SaveChanges();
			}

			if (CurrentCustomerContact != null 
				&& DefaultShippingAddress != null
				&& deletingAddressId.Equals(DefaultShippingAddress.AddressId))
			{
				CurrentCustomerContact.PreferredShippingAddressId = null;
				CurrentCustomerContact.SaveChanges();
			}

			customerAddress.Delete();
			// Redirect ends the request, so the list is rebound on the next request rather than
			// here.
			Response.Redirect(Request.RawUrl);
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
			BindData();
		}

		private void BindData()
		{
			// The list is rebound on every load, postbacks included.
			AddressItemList.DataSource = CustomerAddressList;
			AddressItemList.DataBind();
		}
	}
}
