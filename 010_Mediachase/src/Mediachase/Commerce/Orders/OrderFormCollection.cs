using System;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// Contains <see cref="OrderForm"/> objects.
    /// </summary>
    [Serializable]
    public class OrderFormCollection : MetaStorageCollectionBase<OrderForm>
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, until SetParent is called; forms
        /// added before then are linked to null.
        /// </summary>
        private OrderGroup _Parent;

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public OrderGroup Parent
        {
            get
            {
                return _Parent;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderFormCollection"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        public OrderFormCollection(OrderGroup parent)
        {
            _Parent = parent;
        }

        public OrderFormCollection() { }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="value">Object to add to list.</param>
        public override int Add(OrderForm value)
        {
            // The form is linked before base.Add so it already points at its owner once it is in
            // the list. A null value throws here, so nothing is added.
            value.SetParent(_Parent);
            return base.Add(value);
        }

        /// <summary>
        /// Adds the new.
        /// </summary>
        public OrderForm AddNew()
        {
            // The concrete type comes from the configured form class; the cast throws if that
            // class does not derive from OrderForm.
            OrderForm orderForm = (OrderForm)OrderContext.Current.OrderFormClassInfo.CreateInstance();
            this.Add(orderForm);
            return orderForm;
        }

        /// <summary>
        /// Sets the parent.
        /// </summary>
        /// <param name="orderGroup">The order group.</param>
        internal void SetParent(OrderGroup orderGroup)
        {
            // Existing forms are relinked as well, and later Add calls use this new owner.
            _Parent = orderGroup;

            foreach (OrderForm form in this)
            {
                form.SetParent(orderGroup);
            }
        }

        /// <summary>
        /// Gets the <see cref="OrderForm" /> with the specified name.
        /// </summary>
        public OrderForm this[string name]
        {
            get
            {
                foreach (OrderForm form in this)
                {
                    // Case-insensitive comparison. With duplicate names the first match wins; a
                    // null name matches only forms whose Name is null.
                    if (String.Compare(form.Name, name, true) == 0)
                        return form;
                }

                // A missing name gives null rather than an exception.
                return null;
            }
        }
    }
}
