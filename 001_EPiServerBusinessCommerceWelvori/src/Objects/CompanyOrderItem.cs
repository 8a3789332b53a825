/*
 * One row of an order list: the order group id, plus total, order date and tracking number as
 * display strings.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class CompanyOrderItem
    {
        public int OrderGroupId { get; set; }
        public string Total { get; set; }
        public string OrderDate { get; set; }
        public string TrackingNumber { get; set; }

        public CompanyOrderItem() { }
    }
}
