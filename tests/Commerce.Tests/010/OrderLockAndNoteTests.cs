using System;
using System.Linq;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>Order-group locks and order notes stored on the database stand-in.</summary>
    [Collection("ServiceLocator")]
    public class OrderLockAndNoteTests
    {
        [Fact]
        public void An_order_locked_for_one_user_is_refused_to_another_until_released()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var repository = host.Get<IOrderRepository>();
                int cartId = repository.Save(repository.Create<ICart>(Guid.NewGuid(), Cart.DefaultName)).OrderGroupId;
                Guid clerk = Guid.NewGuid(), other = Guid.NewGuid();

                OrderGroupLockManager.LockOrderGroup(cartId, clerk);
                Guid? holder;
                Assert.True(OrderGroupLockManager.IsOrderGroupLocked(cartId, out holder));
                Assert.Equal(clerk, holder);
                Assert.True(OrderGroupLockManager.IsUserHasLockedOrderGroup(cartId, clerk));
                Assert.Throws<OperationCanceledException>(() => OrderGroupLockManager.LockOrderGroup(cartId, other));
                Assert.Throws<ArgumentException>(() => OrderGroupLockManager.LockOrderGroup(0, other));

                OrderGroupLockManager.UnlockAllUserLocks(clerk);
                Assert.False(OrderGroupLockManager.IsOrderGroupLocked(cartId, out holder));
                OrderGroupLockManager.LockOrderGroup(cartId, other);
                Assert.True(OrderGroupLockManager.IsUserHasLockedOrderGroup(cartId, other));
                OrderGroupLockManager.UnlockOrderGroup(cartId);
                Assert.False(OrderGroupLockManager.IsOrderGroupLocked(cartId, out holder));
            }
        }

        [Fact]
        public void Notes_of_an_order_are_saved_with_it_loaded_back_and_removed()
        {
            using (var host = new CommerceDatabaseHost())
            {
                var repository = host.Get<IOrderRepository>();
                var customerId = Guid.NewGuid();
                int planId = repository.SaveAsPaymentPlan(repository.Create<ICart>(customerId, Cart.DefaultName)).OrderGroupId;
                var plan = OrderContext.Current.Get<PaymentPlan>(planId);

                OrderNotesManager.InitializeOrFixCache(OrderNoteTypes.Custom, OrderContext.Current);
                Assert.Contains(OrderNoteTypes.Custom.ToString(), OrderNotesManager.GetDefinedOrderNoteTypes());
                OrderNotesManager.AddNoteToPaymentPlan(plan, "Call the customer first", OrderNoteTypes.Custom, customerId);
                OrderNotesManager.AddSystemNoteToPaymentPlan(plan, "Plan created");
                plan.AcceptChanges();

                plan = OrderContext.Current.Get<PaymentPlan>(planId);
                Assert.Equal(new[] { "Call the customer first", "Plan created" }, plan.OrderNotes.Select(n => n.Detail));
                Assert.Equal(OrderNoteTypes.Custom.ToString(), plan.OrderNotes[0].Type);
                Assert.Equal(customerId, plan.OrderNotes[0].CustomerId);

                plan.OrderNotes.RemoveAt(0);
                plan.AcceptChanges();
                Assert.Equal("Plan created", OrderContext.Current.Get<PaymentPlan>(planId).OrderNotes.Single().Detail);
            }
        }
    }
}
