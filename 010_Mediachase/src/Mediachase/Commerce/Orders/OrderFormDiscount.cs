using System;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A discount given on a whole order form.
    /// </summary>
    [Serializable]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class OrderFormDiscount : Discount
    {
        private OrderForm _parent;

        /// <summary>
        /// Gets the order form.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public OrderForm Parent => _parent;

        internal void SetParent(OrderForm form)
        {
            _parent = form;
        }
    }
}
