using System;
using System.Globalization;
using System.Web.UI.WebControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The quantity box of a basket or cross-sell row: shows the quantity it is bound to and reads back what the
    /// visitor typed, null when that is no number.
    /// </summary>
    public partial class EntryQuantityControl : ControlBase
    {
        protected TextBox QuantityText;

        public decimal? Quantity
        {
            get
            {
                decimal quantity;
                return decimal.TryParse(QuantityText.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out quantity) ? quantity : null;
            }
            set
            {
                QuantityText.Text = value.HasValue ? ((int)value.Value).ToString(CultureInfo.CurrentCulture) : string.Empty;
            }
        }
    }
}
