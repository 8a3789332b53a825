using System;
using System.Linq;
using System.Web.Security;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Customers.Security;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// Contacts, addresses, credit cards, organizations and notes on the business-foundation classes that the
    /// read-write start-up installs, through <see cref="CustomerContext"/>.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CustomerTests
    {
        [Fact]
        public void A_contact_with_addresses_and_a_card_in_an_organization_is_found_for_its_user_and_deleted()
        {
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                var userId = "String:anna" + Guid.NewGuid().ToString("N");
                var organization = Organization.CreateInstance();
                organization.Name = "Anna's shop";
                organization = organization.SaveChanges();

                var contact = CustomerContact.CreateInstance();
                contact.FirstName = "Anna";
                contact.LastName = "Berg";
                contact.Email = "anna@example.com";
                contact.UserId = userId;
                contact.OwnerId = organization.PrimaryKeyId;
                foreach (var city in new[] { "Oslo", "Bergen" })
                {
                    var address = CustomerAddress.CreateInstance();
                    address.Name = city;
                    address.City = city;
                    address.CountryCode = "NOR";
                    contact.AddContactAddress(address);
                }
                var card = CreditCard.CreateInstance();
                card.CreditCardNumber = "4111111111111111";
                card.LastFourDigits = "1111";
                card.CardType = (int)CreditCard.eCreditCardType.Visa;
                card.ExpirationMonth = 12;
                card.ExpirationYear = 2030;
                contact.AddCreditCard(card);
                contact = contact.SaveChanges();

                var found = CustomerContext.Current.GetContactByUserId(userId);
                Assert.Equal("Berg", found.LastName);
                Assert.Equal(new[] { "Bergen", "Oslo" }, CustomerContext.Current.GetContactAddresses(found).Select(x => x.City).OrderBy(x => x));
                Assert.Equal("1111", CustomerContext.Current.GetContactCreditCards(found).Single().LastFourDigits);
                Assert.Equal(found.PrimaryKeyId, CustomerContext.Current.GetCustomerContactsInOrganization(organization).Single().PrimaryKeyId);

                var note = BusinessManager.InitializeEntity("ContactNote");
                note["NoteTitle"] = "Called";
                note["NoteContent"] = "Wants the catalogue";
                note["ContactId"] = found.PrimaryKeyId;
                note.PrimaryKeyId = BusinessManager.Create(note);
                Assert.Equal("Called", BusinessManager.List("ContactNote", new[] { FilterElement.EqualElement("ContactId", found.PrimaryKeyId) }).Single()["NoteTitle"]);

                found.DeleteWithAllDependents();
                Assert.Empty(BusinessManager.List("ContactNote", new[] { FilterElement.EqualElement("ContactId", found.PrimaryKeyId) }));
                Assert.Empty(BusinessManager.List("Address", new[] { FilterElement.EqualElement("ContactId", found.PrimaryKeyId) }));
                organization.DeleteOrganizationOnly();
                Assert.Null(CustomerContext.Current.GetContactById((Guid)found.PrimaryKeyId.Value));
                Assert.Null(CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.Value));
            }
        }

        private class User : MembershipUser
        {
            private readonly string _name = "clerk" + Guid.NewGuid().ToString("N");

            public override string UserName => _name;
        }

        [Fact]
        public void Roles_and_their_assignments_to_a_users_contact_are_stored_and_checked_by_the_security_provider()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var provider = (CustomerSecurityProvider)host.Get<ISecurityProvider>();
                var user = new User();
                var roleName = "Viewer" + Guid.NewGuid().ToString("N");
                provider.CreateRole(roleName, new[] { new SecurityPermission("order:mng:view") });
                Assert.Throws<OperationCanceledException>(() => provider.CreateRole(roleName, null));
                Assert.Equal(new[] { "order:mng:view" }, provider.GetRoleByName(roleName).Permissions.Select(p => p.PermissionName));

                var principal = provider.GetPrincipalByUser(user);
                Assert.Equal(principal.Identity, CustomerContext.Current.GetContactForUser(user).PrimaryKeyId.ToString());
                Assert.False(provider.CheckPermission(user, "order:mng:view", null));

                var assignment = new GlobalRoleAssignment(principal, roleName);
                provider.CreateUserRoleAssignments(assignment);
                Assert.Throws<OperationCanceledException>(() => provider.CreateUserRoleAssignments(assignment));
                Assert.True(provider.CheckPermission(user, "order:mng:view", null));
                Assert.False(provider.CheckPermission(user, "order:mng:delete", null));
                Assert.Throws<OperationCanceledException>(() => provider.DeleteRole(roleName));

                provider.RemoveUserRoleAssignments(assignment);
                Assert.False(provider.CheckPermission(user, "order:mng:view", null));
                provider.DeleteRole(roleName);
                Assert.Null(provider.GetRoleByName(roleName));
            }
        }
    }
}
