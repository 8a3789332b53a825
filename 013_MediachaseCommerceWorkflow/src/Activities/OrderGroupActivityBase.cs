using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Workflow.ComponentModel;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Workflow.Activities
{
    /// <summary>
    /// The base of the order activities: the order group they work on and the warnings they add to, both usually
    /// bound to the workflow's own.
    /// </summary>
    public abstract class OrderGroupActivityBase : Activity
    {
        public static DependencyProperty OrderGroupProperty = DependencyProperty.Register("OrderGroup", typeof(OrderGroup), typeof(OrderGroupActivityBase));

        public static DependencyProperty WarningsProperty = DependencyProperty.Register("Warnings", typeof(StringDictionary), typeof(OrderGroupActivityBase));

        public OrderGroup OrderGroup
        {
            get { return (OrderGroup)GetValue(OrderGroupProperty); }
            set { SetValue(OrderGroupProperty, value); }
        }

        /// <summary>The warnings by key; where a workflow leaves it unset, the activity's warnings are dropped.</summary>
        public StringDictionary Warnings
        {
            get { return (StringDictionary)GetValue(WarningsProperty); }
            set { SetValue(WarningsProperty, value); }
        }

        protected internal void AddWarning(string key, string message)
        {
            if (Warnings != null)
            {
                Warnings[key] = message;
            }
        }

        /// <summary>The order group's line items, each once, with the form that holds it.</summary>
        protected IEnumerable<KeyValuePair<OrderForm, LineItem>> GetLineItems()
        {
            return OrderGroup.OrderForms.Cast<OrderForm>()
                .SelectMany(form => form.LineItems.Cast<LineItem>().Select(lineItem => new KeyValuePair<OrderForm, LineItem>(form, lineItem)))
                .ToList();
        }

        /// <summary>Takes a line item off its shipments and its form.</summary>
        protected static void RemoveLineItem(OrderForm form, LineItem lineItem)
        {
            foreach (IShipment shipment in ((IOrderForm)form).Shipments)
            {
                if (shipment.LineItems.Contains(lineItem))
                {
                    shipment.LineItems.Remove(lineItem);
                }
            }

            if (form.LineItems.Cast<LineItem>().Contains(lineItem))
            {
                form.LineItems.Remove(lineItem);
            }
        }
    }
}
