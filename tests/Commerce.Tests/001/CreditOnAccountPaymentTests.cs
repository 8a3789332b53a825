using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Web.Security;
using Commerce.Tests.Part010;
using EPiServer.Business.Commerce.Welvoria.CreditOnAccount;
using EPiServer.Security;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Security;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The credit-on-account gateway, called as the payment activity calls an IPaymentGateway, for a signed-in
    /// customer of a company with a debt limit, on the database stand-in.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CreditOnAccountPaymentTests : IDisposable
    {
        private readonly CommerceDatabaseHost _host;
        private readonly IPrincipal _previous = PrincipalInfo.CurrentPrincipal;

        public CreditOnAccountPaymentTests()
        {
            try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
            Part012.WebsiteTests.SetApplicationPaths();
            _host = new CommerceDatabaseHost("ReadWrite");
        }

        public void Dispose()
        {
            SecurityContext.Current = null;
            PrincipalInfo.CurrentPrincipal = _previous;
            _host.Dispose();
        }

        /// <summary>The signed-in user that the site's membership provider would give for the current principal.</summary>
        private class SignedInEnvironment : SecurityContext.ISecurityContextEnvironment
        {
            private class User : MembershipUser { }
            public bool HostingEnvironment_IsHosted => false;
            public bool HttpContext_Current_IsNull => true;
            public IPrincipal HttpContext_Current_User => null;
            public IPrincipal Thread_CurrentPrincipal => PrincipalInfo.CurrentPrincipal;
            public TimeSpan SecurityConfigurationSection_Instance_Cache_UserTimeout => TimeSpan.Zero;
            public bool SecurityConfigurationSection_Instance_EnableSecurityScope => false;
            public string AppRoles_AdminRole => "Admins";
            public MembershipUser Membership_GetUser() => PrincipalInfo.CurrentPrincipal == null ? null : new User();
            public string SecurityCache_CreateCacheKey(params string[] keys) => string.Join(":", keys);
            public T SecurityCache_ReadThrough<T>(string key, IEnumerable<string> masterKeys, TimeSpan timeout, Func<T> load) where T : class => load();
        }

        private static void InstallCreditFields()
        {
            MetaClass organizationClass = DataContext.Current.MetaModel.MetaClasses["Organization"];
            if (organizationClass.Fields["LimitDebtAmount"] != null)
                return;
            using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
            using (MetaFieldBuilder builder = new MetaFieldBuilder(organizationClass))
            {
                builder.CreateCurrency("Amount", "Amount", true, null, true);
                builder.CreateCurrency("LimitDebtAmount", "Debt limit", true, null, true);
                builder.SaveChanges();
                scope.SaveChanges();
            }
        }

        [Fact]
        public void APaymentWithinTheCompanysDebtLimitIsTakenOffItsAmountOneAboveIsRefused()
        {
            InstallCreditFields();
            var organization = Organization.CreateInstance();
            organization.Name = "Vineyard";
            organization["Amount"] = 0m;
            organization["LimitDebtAmount"] = 100m;
            organization = organization.SaveChanges();
            SecurityContext.Current = new SecurityContext(new SignedInEnvironment(), null);
            PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("buyer" + Guid.NewGuid().ToString("N")), new string[0]);
            var contact = CustomerContext.Current.CurrentContact;
            contact.OwnerId = organization.PrimaryKeyId;
            contact.SaveChanges();

            IPaymentGateway gateway = new CreditOnAccountPaymentGateway();
            string message = null;
            Assert.True(gateway.ProcessPayment(new OtherPayment { Amount = 60m }, ref message));
            Assert.Equal(-60m, (decimal)CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.ToString()).Properties["Amount"].Value);

            Assert.False(gateway.ProcessPayment(new OtherPayment { Amount = 50m }, ref message));
            Assert.NotNull(message);
            Assert.Equal(-60m, (decimal)CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.ToString()).Properties["Amount"].Value);

            // A company with no amount recorded yet pays from nothing, within its limit.
            var unrecorded = CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.ToString());
            unrecorded["Amount"] = null;
            unrecorded.SaveChanges();
            Assert.True(gateway.ProcessPayment(new OtherPayment { Amount = 40m }, ref message));
            Assert.Equal(-40m, (decimal)CustomerContext.Current.GetOrganizationById(organization.PrimaryKeyId.ToString()).Properties["Amount"].Value);

            // Nobody signed in.
            PrincipalInfo.CurrentPrincipal = null;
            string signedOut = null;
            Assert.False(gateway.ProcessPayment(new OtherPayment { Amount = 1m }, ref signedOut));
            Assert.NotEqual(message, signedOut);
        }
    }
}
