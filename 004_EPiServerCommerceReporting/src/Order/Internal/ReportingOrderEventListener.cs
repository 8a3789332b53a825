/*
 * Keeps order reporting data in step with order saves and deletes. The constructor subscribes two
 * handlers to IOrderEvents, and Dispose unsubscribes them. A handler acts only when event-driven
 * reporting is enabled, the database is in read-write mode and the order type is a purchase order.
 * A save reloads the purchase order and updates its report, while a delete removes its report.
 * Failures are logged and not rethrown.
 */
using System;
using EPiServer.Commerce.Order;
using EPiServer.Commerce.Reporting.Order.Internal.DataAccess;
using EPiServer.Data;
using EPiServer.Logging;
using EPiServer.ServiceLocation;

namespace EPiServer.Commerce.Reporting.Order.Internal
{
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class ReportingOrderEventListener : IDisposable
    {
        private readonly ReportingDataWriter _reportingDataWriter;
        private readonly IOrderRepository _orderRepository;
        private readonly IOrderEvents _orderEvents;
        /// <summary>
        /// Static, so all instances share it, and each constructor call sets it from the options.
        /// </summary>
        private static bool _listenToEvent;
        private readonly IDatabaseMode _databaseMode;
        private static readonly Type _purchaseOrderType = typeof(IPurchaseOrder);
        private static readonly ILogger _log = LogManager.GetLogger(typeof(ReportingOrderEventListener));

        public ReportingOrderEventListener(ReportingDataWriter reportingDataWriter, IOrderRepository orderRepository, IOrderEvents orderEvents, IDatabaseMode databaseMode, ReportingOptions reportingOptions)
        {
            _reportingDataWriter = reportingDataWriter;
            _orderRepository = orderRepository;
            _orderEvents = orderEvents;
            _databaseMode = databaseMode;

            _listenToEvent = reportingOptions.EnableEventDrivenOrderReporting;

            // The handlers are attached as soon as the singleton is created, even when reporting
            // is disabled. The enable flag is checked on each event instead.
            AddEvents();
        }

        /// <summary>
        /// Explicit implementation, so this is reached only through IDisposable.
        /// </summary>
        void IDisposable.Dispose()
        {
            RemoveEvents();
        }

        private void AddEvents()
        {
            _orderEvents.SavedOrder += ReportingOrderEventsOnSavedOrder;
            _orderEvents.DeletedOrder += ReportingOrderEventsOnDeletedOrder;
        }

        private void RemoveEvents()
        {
            _orderEvents.SavedOrder -= ReportingOrderEventsOnSavedOrder;
            _orderEvents.DeletedOrder -= ReportingOrderEventsOnDeletedOrder;
        }

        private void ReportingOrderEventsOnDeletedOrder(object sender, OrderEventArgs orderEventArgs)
        {
            if (!ShouldProcessOrderEvent(orderEventArgs.OrderLink.OrderType))
            {
                return;
            }

            // The exception is caught and logged here, so a reporting failure does not propagate
            // to the code that raised the delete event.
            try
            {
                _reportingDataWriter.DeleteOrderReport(orderEventArgs.OrderLink);
            }
            catch (Exception ex)
            {
                // The error not be logged by core.
                _log.Error($"Unable to update order report data for order id {orderEventArgs.OrderLink.OrderGroupId}", ex);
            }
        }

        private void ReportingOrderEventsOnSavedOrder(object sender, OrderEventArgs orderEventArgs)
        {
            if (!ShouldProcessOrderEvent(orderEventArgs.OrderLink.OrderType))
            {
                return;
            }

            try
            {
                // The order is reloaded by id rather than taken from the event arguments. If it
                // can't be loaded as a purchase order, no report is written.
                var order = _orderRepository.Load<IPurchaseOrder>(orderEventArgs.OrderLink.OrderGroupId);
                if (order != null)
                {
                    _reportingDataWriter.UpdateOrderReport(order);
                }
            }
            catch (Exception ex)
            {
                // The error not be logged by core.
                _log.Error($"Unable to update order report data for order id {orderEventArgs.OrderLink.OrderGroupId}", ex);
            }
        }

        private bool ShouldProcessOrderEvent(Type orderType)
        {
            // All three conditions must hold. IsAssignableFrom accepts IPurchaseOrder itself and
            // any type implementing it, so events for other order types are ignored.
            return _listenToEvent
                   && _databaseMode.DatabaseMode == DatabaseMode.ReadWrite
                   && _purchaseOrderType.IsAssignableFrom(orderType);
        }
    }
}
