namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Instructs the system as to which level the discount applies to.
    /// </summary>
    public enum DiscountType
    {
        /// <summary>
        /// No discount, though a process might still be performed.
        /// </summary>
        None, 
        
        /// <summary>
        /// Applies to the individual line items.
        /// </summary>
        LineItem, 
        
        /// <summary>
        /// Applies to the order level, thereby affecting all items in all shipments.
        /// </summary>
        Order, 
        
        /// <summary>
        /// Applies to the shipping method.
        /// </summary>
        Shipping
    }
}
