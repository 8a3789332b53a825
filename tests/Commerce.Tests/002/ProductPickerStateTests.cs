using EPiServer.Business.Commerce.UI.Edit.ProductPicker.DynamicContent;
using Xunit;

namespace Commerce.Tests.Part002
{
    public class ProductPickerStateTests
    {
        [Fact]
        public void The_picker_state_carries_the_product_code_and_template_through_a_round_trip()
        {
            var picked = new ProductPickerDynamicContent { ProductCode = "A|B12", DisplayTemplatePath = "~/Templates/Product|Wide.ascx" };

            var restored = new ProductPickerDynamicContent { State = picked.State };

            Assert.Equal("5|A|B12~/Templates/Product|Wide.ascx", picked.State);
            Assert.Equal("A|B12", restored.ProductCode);
            Assert.Equal("~/Templates/Product|Wide.ascx", restored.DisplayTemplatePath);
        }

        [Fact]
        public void A_state_without_a_length_prefix_leaves_the_picker_as_it_was_and_an_empty_code_keeps_the_template()
        {
            var picker = new ProductPickerDynamicContent { ProductCode = "X", DisplayTemplatePath = "~/T.ascx" };
            picker.State = "no separator";
            Assert.Equal("X", picker.ProductCode);

            picker.State = new ProductPickerDynamicContent { DisplayTemplatePath = "~/T.ascx" }.State;
            Assert.Equal("", picker.ProductCode);
            Assert.Equal("~/T.ascx", picker.DisplayTemplatePath);
        }
    }
}
