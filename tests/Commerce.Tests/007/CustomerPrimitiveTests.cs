using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Customer.Primitives;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The customer edit forms' own primitives (Apps/Customer/Primitives), as the business-foundation form renderer binds
	/// them: a contact's preferred address among its addresses, its preferred currency and language kept on a refresh of their
	/// lists, and a credit card's last four digits against its number.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CustomerPrimitiveTests : IDisposable
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly CommerceDatabaseHost _host;

		public CustomerPrimitiveTests()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			_host = new CommerceDatabaseHost("ReadWrite");
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		private static Page Page(string query)
		{
			return CustomerMembershipTests.Page(query, "Apps/MetaUIEntity/Pages/EntityEditPopup.aspx");
		}

		/// <summary>The primitive with the controls its markup declares.</summary>
		private static T Primitive<T>(Page page) where T : Control, new()
		{
			return CustomerMembershipTests.Dialog<T>(page);
		}

		[Fact]
		public void A_contacts_preferred_billing_address_is_chosen_among_its_own_addresses()
		{
			var contact = CustomerContact.CreateInstance();
			contact.FirstName = "Test";
			contact.LastName = "Preferred " + Guid.NewGuid().ToString("N");
			foreach (var city in new[] { "Oslo", "Bergen" })
			{
				var address = CustomerAddress.CreateInstance();
				address.Name = city;
				address.City = city;
				address.CountryCode = "NOR";
				contact.AddContactAddress(address);
			}
			contact = contact.SaveChanges();
			var bergen = CustomerContext.Current.GetContactAddresses(contact).Single(a => a.City == "Bergen");

			var primitive = Primitive<Reference_Edit_Contact_PreferredBillingAddressId>(Page("ObjectId=" + contact.PrimaryKeyId));
			// As the form renderer binds it: the field, then the contact's value.
			primitive.BindData(null);
			primitive.Value = bergen.PrimaryKeyId;

			var list = (DropDownList)typeof(Reference_Edit_Contact_PreferredBillingAddressId).GetField("ddlAddress", Members).GetValue(primitive);
			Assert.Equal(3, list.Items.Count);
			Assert.Equal(String.Empty, list.Items[0].Value);
			Assert.Equal(bergen.PrimaryKeyId, primitive.Value);
			Assert.False(primitive.ReadOnly);

			// A new contact (no id yet) has no addresses to choose from.
			var blank = Primitive<Reference_Edit_Contact_PreferredBillingAddressId>(Page(""));
			Assert.True(blank.ReadOnly);
		}

		/// <summary>The primitive's choice after the user picks the last of its items and clicks its refresh button.</summary>
		private static object PickLastAndRefresh(Control primitive)
		{
			var list = (DropDownList)primitive.GetType().GetField("ddlValue", Members).GetValue(primitive);
			Assert.True(list.Items.Count > 1);
			list.SelectedValue = list.Items[list.Items.Count - 1].Value;
			primitive.GetType().GetMethod("btnRefresh_Click", Members).Invoke(primitive, new object[] { primitive, EventArgs.Empty });
			Assert.Equal(list.Items[list.Items.Count - 1].Value, list.SelectedValue);
			return ((Mediachase.BusinessFoundation.IEditControl)primitive).Value;
		}

		[Fact]
		public void A_contacts_preferred_currency_and_language_stay_picked_when_their_lists_are_refreshed()
		{
			// The one enabled language after the no-value entry.
			var language = Primitive<Text_Edit_Contact_PreferredLanguage>(Page(""));
			language.AllowNulls = true;
			language.BindData(DataContext.Current.GetMetaClass(ContactEntity.ClassName).Fields["PreferredLanguage"]);
			Assert.Equal("en", PickLastAndRefresh(language));

			// The catalog's currencies, read as a program's start-up reads them past the catalog's licence check.
			_host.Dispose();
			using (SmallCatalog.StartHost())
			{
				var currency = Primitive<Text_Edit_Contact_PreferredCurrency>(Page(""));
				currency.BindData(DataContext.Current.GetMetaClass(ContactEntity.ClassName).Fields["PreferredCurrency"]);
				Assert.Equal(Mediachase.Commerce.Catalog.CatalogContext.Current.GetCurrencyDto().Currency.Last().CurrencyCode, PickLastAndRefresh(currency));
			}
		}

		[Fact]
		public void A_credit_cards_last_four_digits_must_end_its_number_on_the_card_form()
		{
			var page = Page("");
			var number = Primitive<Text_Edit_CreditCard_CreditCardNumber>(page);
			number.Value = "4111111111111111";
			page.Controls.Add(number);
			var digits = Primitive<Text_Edit_CreditCard_LastFourDigits>(page);
			var check = typeof(Text_Edit_CreditCard_LastFourDigits).GetMethod("customValidator_ServerValidate", Members);

			digits.Value = "1111";
			var args = new ServerValidateEventArgs("1111", false);
			check.Invoke(digits, new object[] { digits, args });
			Assert.True(args.IsValid);

			digits.Value = "4444";
			args = new ServerValidateEventArgs("4444", true);
			check.Invoke(digits, new object[] { digits, args });
			Assert.False(args.IsValid);
		}
	}
}
