/*
 * Holds a shipping method name for the control's markup.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.OrderDetail
{
    public partial class ShippingMethod : ControlBase
    {
        public string ShippingMethodName { get; set; }
    }
}
