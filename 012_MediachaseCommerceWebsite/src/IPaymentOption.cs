/*
 * Declares validation, Payment creation from an OrderForm, and post-processing for an order form.
 */
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Website
{
    public interface IPaymentOption
    {
        bool ValidateData();
        Payment PreProcess(OrderForm form);
        bool PostProcess(OrderForm orderForm);
    }
}
