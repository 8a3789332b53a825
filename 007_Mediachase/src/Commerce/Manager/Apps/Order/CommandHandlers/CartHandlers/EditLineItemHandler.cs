/*
 * Applies a quantity and a discount amount from the command parameters to one cart line item. It
 * then reapplies any saved manual discount amount for that entry code. The cart validation
 * workflow runs only when a submitted value changed something, and its warnings are shown as a
 * status message.
 */
namespace Mediachase.Commerce.Manager.Apps.Order.CommandHandlers.CartHandlers
{
    using EPiServer.Commerce.Order;
    using Mediachase.BusinessFoundation;
    using Mediachase.BusinessFoundation.Data;
    using Mediachase.Commerce.Manager.Apps_Code.Order;
    using Mediachase.Commerce.Orders;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Ibn.Web.UI;
    using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
    using System.Collections.Generic;
    using System.Linq;

    public class EditLineItemHandler : CartCommandHandlerBase
    {
        public const string QuantityParameterKey = "Quantity";
        public const string DiscountAmountParameterKey = "DiscountAmount";

        protected override bool IsCommandEnable(IOrderGroup order, CommandParameters cp)
        {
            return true;
        }

        protected override void DoCommand(IOrderGroup order, CommandParameters cp)
        {
            CHelper.RequireDataBind();

            // Order groups that are not a Cart give null here. The lookup below then returns null
            // and the command exits.
            Cart cart = order as Cart;

            var lineItem = GetLineItemFromCommandParameters(cart, cp);

            if (lineItem == null)
                return;

            // Missing parameters default to -1, which the > 0 checks below ignore, so zero and
            // negative input leave the value unchanged. For example, quantity 3 on an item with 2
            // updates it, while 0 does nothing.
            decimal quantity = CommandHandlerHelper.GetValueFromCommandParameter(cp, QuantityParameterKey, decimal.MinusOne);
            decimal discountAmount = CommandHandlerHelper.GetValueFromCommandParameter(cp, DiscountAmountParameterKey, decimal.MinusOne);
            var isChanged = false;

            if (lineItem.Quantity != quantity && quantity > 0)
            {
                lineItem.Quantity = quantity;
                isChanged = true;
            }

            var discountAmountCalculated = lineItem as ILineItemDiscountAmount;
            if (discountAmount != discountAmountCalculated.EntryAmount && discountAmount > 0)
            {
                discountAmountCalculated.EntryAmount = discountAmount;
                isChanged = true;
            }

            var promoDiscount = OrderHelper.GetManualDiscount(order.GetFirstForm(), lineItem.Code);
            var promoSavedAmount = promoDiscount?.Entries.FirstOrDefault(e => e.EntryCode == lineItem.Code)?.SavedAmount;
            var presavedAmount = promoSavedAmount ?? decimal.Zero;

            // A positive saved manual discount amount overrides the entry amount, even one just
            // entered.
            if (presavedAmount > decimal.Zero)
            {
                discountAmountCalculated.EntryAmount = presavedAmount;
            }

            //Workflow CartValidate Warnings
            if (isChanged)
            {
                IEnumerable<string> warnings = OrderGroupWorkflowManager.GetWarningsFromWorkflowResult(OrderGroupWorkflowManager.RunWorkflow(cart, OrderGroupWorkflowManager.CartValidateWorkflowName));
                if (warnings.Any())
                    CommandHandlerHelper.ShowStatusMessage(string.Join(", ", warnings), CommandManager);
            }
        }

        protected ILineItem GetLineItemFromCommandParameters(Cart cart, CommandParameters cp)
        {
            ILineItem lineItem = null;

            // LineItemIdParameterKey comes from the base class. A missing id yields 0, which means
            // no line item is looked up.
            int lineItemId = CommandHandlerHelper.GetValueFromCommandParameter(cp, LineItemIdParameterKey, 0);

            if (cart != null && lineItemId != 0)
            {
                lineItem = cart.GetAllLineItems().FirstOrDefault(l => l.LineItemId == lineItemId);
            }

            return lineItem;
        }
    }
}
