/*
 * Profile wrapper that only declares the shared checkout AddressForm control as a field for its
 * markup and has no logic of its own.
 */
using Mediachase.Commerce;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.Interfaces;
using System.Web.UI;
using Mediachase.Commerce.Orders;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.CheckoutAddress;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.AddressBook
{
	public class UserAddressForm : ControlBase
	{
		protected AddressForm AddressForm;
	}
}
