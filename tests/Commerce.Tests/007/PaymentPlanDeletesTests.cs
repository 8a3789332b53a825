using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.OrderViewCommandsTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>The payment plan view's deletes of its payments, addresses and line items, run in xsp4 as their clicks post them.</summary>
    [Collection("ServiceLocator")]
    public class PaymentPlanDeletesTests
    {
        /// <summary>
        /// The plan's payments list deletes its checked payments from its toolbar (and offers a row's delete for a pending
        /// payment), and its address list its checked addresses, in the plan's edit mode until its save command; a shipment's
        /// line item list deletes its checked line items up to the catalog's licence check.
        /// </summary>
        [Fact]
        public void ACheckedPaymentIsDeletedFromThePaymentPlanAndSaved()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                int planId = repository.SaveAsPaymentPlan(Cart(host, Guid.NewGuid())).OrderGroupId;
                int paymentId = repository.Load<IPaymentPlan>(planId).GetFirstForm().Payments.Single().PaymentId;
                var plan = (Mediachase.Commerce.Orders.PaymentPlan)repository.Load<IPaymentPlan>(planId);
                plan.OrderAddresses.AddNew().Name = "Extra";
                repository.Save(plan);
                HttpContext.Current = null;
                string view = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=PaymentPlan-ObjectView&id=" + planId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.Matches(@"cmdOrderPaymentDeletePP[^}]*beforeClientScript[^}]*relatedGridCheckedItems", html);
                Assert.Matches(@"cmdOrderLineItemDeletePP[^}]*beforeClientScript[^}]*relatedGridCheckedItems", html);
                Assert.Contains("raiseScriptCommandHandler('cmdOrderPaymentDeleteRowPP'", WebUtility.HtmlDecode(html));
                string key = Regex.Match(html, @"name=""View\$Payments\$[^""]*"" primaryKeyId=""([^""]*)""").Groups[1].Value;
                Assert.Equal(paymentId.ToString(), key);
                html = DeleteChecked(site, view, html, "DeletePayment", key);
                Assert.Single(repository.Load<IPaymentPlan>(planId).GetFirstForm().Payments);
                html = Command(site, view, html, "cmdSaveChangesPP");
                Assert.Empty(repository.Load<IPaymentPlan>(planId).GetFirstForm().Payments);

                // The plan's address list (its own, whose delete runs the plan's handler) deletes its checked address.
                key = ((Mediachase.Commerce.Orders.PaymentPlan)repository.Load<IPaymentPlan>(planId)).OrderAddresses.Single(a => a.Name == "Extra").OrderGroupAddressId.ToString();
                html = DeleteChecked(site, view, html, "DeleteAddress", key);
                html = Command(site, view, html, "cmdSaveChangesPP");
                Assert.DoesNotContain("Extra", ((Mediachase.Commerce.Orders.PaymentPlan)repository.Load<IPaymentPlan>(planId)).OrderAddresses.Select(a => a.Name));

                // The line item's key: its id and its shipment's; its removal runs the cart validation.
                key = Regex.Match(html, @"name=""View\$Shipments\$[^""]*"" primaryKeyId=""([^""]*)""").Groups[1].Value;
                html = DeleteChecked(site, view, html, "DeleteLineItem", key);
                Assert.Contains("No valid licence was found", html);
                Assert.Equal(2, repository.Load<IPaymentPlan>(planId).GetFirstForm().GetAllLineItems().Count());
            }
        }
    }
}
