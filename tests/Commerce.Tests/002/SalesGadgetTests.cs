using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Mvc;
using System.ComponentModel;
using Commerce.Tests.Part010;
using Commerce.Tests.Part015;
using EPiServer.Business.Commerce.UI.Controllers;
using EPiServer.Business.Commerce.UI.Models.OrderGadget;
using EPiServer.Business.Commerce.UI.Models.Overview;
using EPiServer.Commerce.Order;
using EPiServer.Data.Dynamic;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part002
{
    /// <summary>
    /// The sales gadget's report on the database stand-in: completed orders summed per currency and per month of
    /// this year, and the purchase orders counted by period.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SalesGadgetTests
    {
        [Fact]
        public void The_sales_report_sums_completed_orders_of_this_year_per_currency_and_month()
        {
            using (var host = new CommerceDatabaseHost("ReadWrite"))
            {
                var january = new DateTime(DateTime.UtcNow.Year, 1, 1, 1, 0, 0);
                var now = DateTime.UtcNow.AddMinutes(-1);
                // Currency names of this run alone, as the database keeps the orders of earlier runs and tests.
                var nok = "N" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var dkk = "D" + Guid.NewGuid().ToString("N").Substring(0, 8);
                PlaceOrder(host, nok, 100m, 15m, january, "Completed");
                PlaceOrder(host, nok, 50m, 0m, now, "Completed");
                PlaceOrder(host, dkk, 30m, 5m, now, "Completed");
                PlaceOrder(host, dkk, 70m, 0m, now, "InProgress");
                PlaceOrder(host, dkk, 40m, 0m, january.AddYears(-1), "Completed");

                var sales = ((OrderModel)((ViewResult)new OrderGadgetController(host.Get<DynamicDataStoreFactory>()).ShowReport()).Model).Sales;

                var yearly = Rows((DataTable)sales.SalesSource.Value, "BillingCurrency");
                Assert.Equal(new[] { nok + " 150.00 135.00", dkk + " 30.00 25.00" }.OrderBy(r => r), yearly.Where(r => r.StartsWith(nok) || r.StartsWith(dkk)).OrderBy(r => r));
                Assert.Equal("SalesTable", sales.SalesSource.Name);
                var monthly = Rows((DataTable)sales.SalesMonthlySource.Value, "BillingCurrency", "Month");
                Assert.Equal(new[] { nok + " 1 100.00 85.00", nok + " " + now.Month + " 50.00 50.00", dkk + " " + now.Month + " 30.00 25.00" }.OrderBy(r => r),
                    monthly.Where(r => r.StartsWith(nok) || r.StartsWith(dkk)).OrderBy(r => r));
                Assert.True(sales.NumberOfOrdersToday >= 5);
                Assert.True(sales.NumberOfOrdersAll >= sales.NumberOfOrdersThisYear && sales.NumberOfOrdersThisYear >= sales.NumberOfOrdersThisMonth
                    && sales.NumberOfOrdersThisMonth >= sales.NumberOfOrdersThisWeek && sales.NumberOfOrdersThisWeek >= sales.NumberOfOrdersToday);
            }
        }

        private static IEnumerable<string> Rows(DataTable table, params string[] keys)
        {
            return table.Rows.Cast<DataRow>().Select(row => string.Join(" ", keys.Select(k => Convert.ToString(row[k]))
                .Concat(new[] { Convert.ToDecimal(row["GrossSales"]).ToString("0.00"), Convert.ToDecimal(row["NetSales"]).ToString("0.00") })));
        }

        /// <summary>A purchase order placed from a cart, then given its currency, totals, status and form date as the order system would have left them.</summary>
        internal static void PlaceOrder(CommerceDatabaseHost host, string currency, decimal subTotal, decimal discount, DateTime created, string status)
        {
            var repository = host.Get<IOrderRepository>();
            var factory = host.Get<IOrderGroupFactory>();
            var cart = repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName);
            var form = cart.GetFirstForm() ?? factory.CreateOrderForm(cart);
            if (!cart.Forms.Contains(form))
                cart.Forms.Add(form);
            repository.Save(cart);
            var orderId = repository.SaveAsPurchaseOrder(cart).OrderGroupId;

            using (var connection = new SqlConnection(DatabaseHost.ConnectionString))
            {
                connection.Open();
                var command = new SqlCommand("update OrderGroup set Status = @Status, BillingCurrency = @Currency where OrderGroupId = @Id; " +
                    "update OrderForm set SubTotal = @SubTotal, DiscountAmount = @Discount where OrderGroupId = @Id; " +
                    "select OrderFormId from OrderForm where OrderGroupId = @Id", connection);
                command.Parameters.AddWithValue("@Status", status);
                command.Parameters.AddWithValue("@Currency", currency);
                command.Parameters.AddWithValue("@SubTotal", subTotal);
                command.Parameters.AddWithValue("@Discount", discount);
                command.Parameters.AddWithValue("@Id", orderId);
                var formId = (int)command.ExecuteScalar();
                var ex = new SqlCommand("update OrderFormEx set Created = @Created where ObjectId = @Form", connection);
                ex.Parameters.AddWithValue("@Form", formId);
                ex.Parameters.AddWithValue("@Created", created);
                if (ex.ExecuteNonQuery() == 0)
                {
                    ex.CommandText = "insert into OrderFormEx (ObjectId, Created) values (@Form, @Created)";
                    ex.ExecuteNonQuery();
                }
            }
        }
    }
}
