using System;
using System.Linq;
using System.Web.UI.WebControls;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Web.Console.Interfaces;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The payment gateways' configuration controls as the back office drives a gateway control (IGatewayControl):
    /// the payment method's parameter shown in the check box and saved back into the method's data set, where the
    /// checkout reads whether the gift card is optional.
    /// </summary>
    public class GatewayConfigurationTests
    {
        private sealed class GiftCardConfiguration : EPiServer.Business.Commerce.Welvoria.GiftCard.ConfigurePayment
        {
            public GiftCardConfiguration() { IsOptional = new CheckBox(); }
            public CheckBox Box => IsOptional;
        }

        private sealed class CreditOnAccountConfiguration : EPiServer.Business.Commerce.Welvoria.CreditOnAccount.ConfigurePayment
        {
            public CreditOnAccountConfiguration() { IsCompanyPaymentMethod = new CheckBox(); }
            public CheckBox Box => IsCompanyPaymentMethod;
        }

        private static PaymentMethodDto Method(Guid id)
        {
            var dto = new PaymentMethodDto();
            var row = dto.PaymentMethod.NewPaymentMethodRow();
            row.PaymentMethodId = id;
            row.Name = "Gift card";
            row.SystemKeyword = "GiftCard";
            dto.PaymentMethod.Rows.Add(row);
            return dto;
        }

        /// <summary>Shows the method's value in the box, and saves the box checked or not when asked; gives what it showed.</summary>
        private static bool Edit(IGatewayControl control, CheckBox box, PaymentMethodDto dto, bool? check)
        {
            control.LoadObject(dto);
            control.BindData();
            bool shown = box.Checked;
            if (check.HasValue)
            {
                box.Checked = check.Value;
                control.SaveChanges(dto);
            }
            return shown;
        }

        [Fact]
        public void TheConfigurationControlsShowAndSaveTheirPaymentMethodsParameter()
        {
            var id = Guid.NewGuid();
            var dto = Method(id);
            var giftCard = new GiftCardConfiguration();
            Assert.False(Edit(giftCard, giftCard.Box, dto, true));
            var saved = dto.PaymentMethod[0].GetPaymentMethodParameterRows().Single();
            Assert.Equal(new object[] { id, "GiftCardIsOptional", "True" }, new object[] { saved.PaymentMethodId, saved.Parameter, saved.Value });

            // Edited again: the box shows the saved value, and unchecking it changes the same parameter.
            var again = new GiftCardConfiguration();
            Assert.True(Edit(again, again.Box, dto, null));
            Edit(again, again.Box, dto, false);
            Assert.Equal("False", dto.PaymentMethod[0].GetPaymentMethodParameterRows().Single().Value);

            var credit = new CreditOnAccountConfiguration();
            Edit(credit, credit.Box, dto, true);
            Assert.Equal("True", dto.PaymentMethodParameter.Single(p => p.Parameter == "CreditOnAccountIsCompanyPaymentMethod").Value);

            // Without a payment method the control hides itself and saves nothing.
            var none = new GiftCardConfiguration();
            Edit(none, none.Box, null, true);
            Assert.False(none.Visible);
            Assert.Equal(2, dto.PaymentMethodParameter.Rows.Count);
        }
    }
}
