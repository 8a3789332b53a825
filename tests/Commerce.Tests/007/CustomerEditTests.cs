using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Manager.Apps.Customer.Primitives;
using Mediachase.Commerce.Manager.Apps.MetaDataBase.MetaUI.Primitives;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// Organizations and credit cards made and changed on the back office's edit forms, through the primitives the form
	/// renderer binds to their fields (the parent-organization picker, the card's expiry lists), saved as the form saves them.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CustomerEditTests : IDisposable
	{
		private readonly CommerceDatabaseHost _host;

		public CustomerEditTests()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			_host = new CommerceDatabaseHost("ReadWrite");
		}

		public void Dispose()
		{
			HttpContext.Current = null;
			_host.Dispose();
		}

		/// <summary>The primitive of the edit form of the given query, bound to the field of the class.</summary>
		private static T Primitive<T>(string query, string className, string fieldName) where T : Control, IEditControl, new()
		{
			var primitive = CustomerMembershipTests.Dialog<T>(CustomerMembershipTests.Page(query, "Apps/MetaUIEntity/Pages/EntityEditPopup.aspx"));
			primitive.BindData(DataContext.Current.GetMetaClass(className).Fields[fieldName]);
			return primitive;
		}

		private static bool Valid(Reference_Edit_Organization_ParentId parent)
		{
			var args = new ServerValidateEventArgs(String.Empty, true);
			typeof(Reference_Edit_Organization_ParentId).GetMethod("vldCustom_ServerValidate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(parent, new object[] { parent, args });
			return args.IsValid;
		}

		private static Organization NewOrganization(string name, object parentId)
		{
			var organization = Organization.CreateInstance();
			organization.Name = name + " " + Guid.NewGuid().ToString("N");
			organization.ParentId = (PrimaryKeyId?)parentId;
			return organization.SaveChanges();
		}

		[Fact]
		public void An_organization_is_made_under_the_parent_picked_and_edited_but_not_under_its_own_branch()
		{
			// A new organization with no parent picked has none.
			var none = Primitive<Reference_Edit_Organization_ParentId>("", "Organization", "ParentId");
			none.AllowNulls = true;
			Assert.Null(none.Value);
			Assert.True(Valid(none));
			var nordic = NewOrganization("Nordic", none.Value);
			Assert.Null(CustomerContext.Current.GetOrganizationById(nordic.PrimaryKeyId.Value).ParentId);

			var picker = Primitive<Reference_Edit_Organization_ParentId>("", "Organization", "ParentId");
			picker.Value = nordic.PrimaryKeyId.Value;
			var oslo = NewOrganization("Oslo", picker.Value);
			Assert.Equal(nordic.PrimaryKeyId, CustomerContext.Current.GetOrganizationById(oslo.PrimaryKeyId.Value).ParentId);

			// Editing the parent organization: its own branch is refused as its parent, another organization is taken.
			var edit = Primitive<Reference_Edit_Organization_ParentId>("ObjectId=" + nordic.PrimaryKeyId, "Organization", "ParentId");
			edit.Value = oslo.PrimaryKeyId.Value;
			Assert.False(Valid(edit));
			var europe = NewOrganization("Europe", null);
			edit.Value = europe.PrimaryKeyId.Value;
			Assert.True(Valid(edit));
			nordic = CustomerContext.Current.GetOrganizationById(nordic.PrimaryKeyId.Value);
			nordic.ParentId = (PrimaryKeyId?)edit.Value;
			nordic.SaveChanges();
			Assert.Equal(europe.PrimaryKeyId, CustomerContext.Current.GetOrganizationById(nordic.PrimaryKeyId.Value).ParentId);
		}

		[Fact]
		public void A_credit_card_is_made_on_the_card_form_and_its_expired_year_kept_when_edited()
		{
			var contact = CustomerContact.CreateInstance();
			contact.FirstName = "Test";
			contact.LastName = "Card " + Guid.NewGuid().ToString("N");
			contact = contact.SaveChanges();

			var year = Primitive<Integer_Edit_CreditCard_ExpirationYear>("", CreditCard.ClassName, "ExpirationYear");
			var month = Primitive<Integer_Edit_CreditCard_ExpirationMonth>("", CreditCard.ClassName, "ExpirationMonth");
			var number = Primitive<Text_Edit_CreditCard_CreditCardNumber>("", CreditCard.ClassName, "CreditCardNumber");
			year.Value = DateTime.Now.Year + 2;
			month.Value = 11;
			number.Value = "4111111111111111";
			var card = BusinessManager.InitializeEntity(CreditCard.ClassName);
			card["ContactId"] = contact.PrimaryKeyId;
			card["CardType"] = (int)CreditCard.eCreditCardType.Visa;
			card["LastFourDigits"] = "1111";
			card["ExpirationYear"] = year.Value;
			card["ExpirationMonth"] = month.Value;
			card["CreditCardNumber"] = number.Value;
			PrimaryKeyId id = BusinessManager.Create(card);
			var saved = CustomerContext.Current.GetContactCreditCards(contact).Single();
			Assert.Equal(id, saved.PrimaryKeyId);
			Assert.Equal<int?>(DateTime.Now.Year + 2, saved.ExpirationYear);
			Assert.Equal<int?>(11, saved.ExpirationMonth);

			// A card stored with a year the list no longer offers keeps it when its form is saved with another month.
			saved.ExpirationYear = 2019;
			BusinessManager.Update(saved);
			year = Primitive<Integer_Edit_CreditCard_ExpirationYear>("ObjectId=" + id, CreditCard.ClassName, "ExpirationYear");
			month = Primitive<Integer_Edit_CreditCard_ExpirationMonth>("ObjectId=" + id, CreditCard.ClassName, "ExpirationMonth");
			year.Value = saved.ExpirationYear;
			month.Value = saved.ExpirationMonth;
			month.Value = 3;
			var changed = BusinessManager.Load(CreditCard.ClassName, id);
			changed["ExpirationYear"] = year.Value;
			changed["ExpirationMonth"] = month.Value;
			BusinessManager.Update(changed);
			saved = CustomerContext.Current.GetContactCreditCards(contact).Single();
			Assert.Equal<int?>(2019, saved.ExpirationYear);
			Assert.Equal<int?>(3, saved.ExpirationMonth);

			// A form whose month is left at no value stores no month, not month 0.
			month = Primitive<Integer_Edit_CreditCard_ExpirationMonth>("ObjectId=" + id, CreditCard.ClassName, "ExpirationMonth");
			month.AllowNulls = true;
			month.BindData(DataContext.Current.GetMetaClass(CreditCard.ClassName).Fields["ExpirationMonth"]);
			changed = BusinessManager.Load(CreditCard.ClassName, id);
			changed["ExpirationMonth"] = month.Value;
			BusinessManager.Update(changed);
			Assert.Null(CustomerContext.Current.GetContactCreditCards(contact).Single().ExpirationMonth);
		}
	}
}
