using System;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using EPiServer.Commerce.Order;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Orders;
using Xunit;
using static Commerce.Tests.Part007.OrderCommandTests;
using static Commerce.Tests.Part007.OrderViewCommandsTests;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The commands of the order's addresses (OrderAddress-List): the addresses list's delete, run in xsp4 as its click posts
    /// it, and the billing address block's edit (its enable rule; its dialog in OrderViewCommandsTests).
    /// </summary>
    [Collection("ServiceLocator")]
    public class OrderAddressCommandsTests
    {
        /// <summary>
        /// The addresses list checks its rows (the address's OrderGroupAddressId on the check box) and its toolbar deletes the
        /// checked addresses, in the order's edit mode until saved; the billing address's edit is enabled for an order in progress.
        /// </summary>
        [Fact]
        public void ACheckedAddressIsDeletedFromThePurchaseOrdersAddressesInEditMode()
        {
            using (var site = new BackOfficeSiteTests())
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var repository = host.Get<IOrderRepository>();
                int orderId = repository.SaveAsPurchaseOrder(Cart(host, Guid.NewGuid())).OrderGroupId;
                var order = (PurchaseOrder)repository.Load<IPurchaseOrder>(orderId);
                var extra = order.OrderAddresses.AddNew();
                (extra.Name, extra.City) = ("Extra", "Bergen");
                repository.Save(order);
                string key = ((PurchaseOrder)repository.Load<IPurchaseOrder>(orderId)).OrderAddresses.Single(a => a.Name == "Extra").OrderGroupAddressId.ToString();
                HttpContext.Current = null;
                string view = "Apps/Shell/Pages/episerverdefault.aspx?_a=Order&_v=PurchaseOrder-ObjectView&id=" + orderId;
                site.LogInAsAdministrator(view);
                string html = Get(site, view);
                Assert.Matches(@"name=""View\$Addresses\$[^""]*"" primaryKeyId=""" + key + @"""", html);
                Assert.Matches(@"cmdOrderAddressDelete[^}]*beforeClientScript[^}]*relatedGridCheckedItems", html);

                // The toolbar's command with the checked row's key (GridSelectedItems), as the grid's script posts it.
                html = DeleteChecked(site, view, html, "DeleteAddress", key);
                Assert.Equal(2, ((PurchaseOrder)repository.Load<IPurchaseOrder>(orderId)).OrderAddresses.Count);
                Click(site, view, html, "SaveChanges");
                Assert.Equal(new[] { "Billing" }, ((PurchaseOrder)repository.Load<IPurchaseOrder>(orderId)).OrderAddresses.Select(a => a.Name));

                // The billing address block's edit command (OrderBillingAddress, in the order views), as its button
                // asks the command's enable rule.
                Request("id=" + orderId);
                Assert.True(WithApplicationConfiguration(() =>
                {
                    var edit = XmlCommand.GetCommandByName(string.Empty, "OrderAddress-List", string.Empty, "cmdOrderAddressEdit");
                    return ((ICommandEnableHandler)AssemblyUtil.LoadObject(edit.EnableHandler)).IsEnable(null, new CommandParameters(edit.CommandName, edit.EnableHandlerParameters));
                }));
            }
        }
    }
}
