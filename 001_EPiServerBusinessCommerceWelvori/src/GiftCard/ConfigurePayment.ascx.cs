/*
 * Edits one yes/no setting of the gift card payment method: whether paying by gift card is
 * optional. LoadObject keeps a PaymentMethodDto. Page_Load then shows its GiftCardIsOptional
 * parameter in the IsOptional checkbox. SaveChanges writes the checkbox back into the DTO it
 * receives, updating the row with that name or adding one. The stored DTO is the shared state, so
 * LoadObject must come before Page_Load or the control hides.
 */
using System;
using System.Data;
using System.Web.UI;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Web.Console.Interfaces;

namespace EPiServer.Business.Commerce.Welvoria.GiftCard
{
    public partial class ConfigurePayment : UserControl, IGatewayControl
    {
        /// <summary>
        /// Null until LoadObject or SaveChanges sets it; BindData hides the control while it is
        /// null.
        /// </summary>
        private PaymentMethodDto _paymentMethodDto;
        /// <summary>
        /// Only stored and returned by ValidationGroup; no code here reads it.
        /// </summary>
        private string _validationGroup;

        public ConfigurePayment()
        {
            _validationGroup = string.Empty;
            _paymentMethodDto = null;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            BindData();
        }

        #region IGatewayControl Members

        public void BindData()
        {
            // No DTO or no parameter table means nothing to show, so the control hides itself,
            // which also turns SaveChanges into a no-op.
            if (_paymentMethodDto != null && _paymentMethodDto.PaymentMethodParameter != null)
            {
                PaymentMethodDto.PaymentMethodParameterRow giftCardIsOptionalPaymentParameter = null;
                giftCardIsOptionalPaymentParameter = GetParameterByName("GiftCardIsOptional");
                if (giftCardIsOptionalPaymentParameter != null)
                {
                    // Expects the "True"/"False" text that SaveChanges stores; other text makes
                    // bool.Parse throw FormatException.
                    IsOptional.Checked = bool.Parse(giftCardIsOptionalPaymentParameter.Value);
                }
            }
            else
            {
                Visible = false;
            }
        }

        public void SaveChanges(object dto)
        {
            // When hidden, the checkbox holds no loaded value, so nothing is saved.
            if (Visible)
            {
                // Uses the DTO passed in and keeps it, since GetParameterByName reads the field.
                _paymentMethodDto = dto as PaymentMethodDto;
                if (_paymentMethodDto != null && _paymentMethodDto.PaymentMethodParameter != null)
                {
                    Guid paymentMethodId = Guid.Empty;
                    // The new row takes the first payment method's ID, or Guid.Empty when the
                    // table has no rows.
                    if (_paymentMethodDto.PaymentMethod.Count > 0)
                    {
                        paymentMethodId = _paymentMethodDto.PaymentMethod[0].PaymentMethodId;
                    }

                    PaymentMethodDto.PaymentMethodParameterRow giftCardIsOptionalPaymentParameter = null;
                    giftCardIsOptionalPaymentParameter = GetParameterByName("GiftCardIsOptional");
                    // Updates the row with this name if present, else inserts one, keeping one row
                    // per name.
                    if (giftCardIsOptionalPaymentParameter != null)
                    {
                        giftCardIsOptionalPaymentParameter.Value = IsOptional.Checked.ToString();
                    }
                    else
                    {
                        CreateParameter(_paymentMethodDto, "GiftCardIsOptional", IsOptional.Checked.ToString(), paymentMethodId);
                    }
                }
            }
        }

        public void LoadObject(object dto)
        {
            _paymentMethodDto = dto as PaymentMethodDto;
        }

        public string ValidationGroup
        {
            get { return _validationGroup; }
            set { _validationGroup = value; }
        }

        #endregion

        private PaymentMethodDto.PaymentMethodParameterRow GetParameterByName(string name)
        {
            // Matches the Parameter column and returns the first matching row, or null when none
            // matches.
            PaymentMethodDto.PaymentMethodParameterRow[] parameters = (PaymentMethodDto.PaymentMethodParameterRow[])_paymentMethodDto.PaymentMethodParameter.Select("Parameter = '" + name + "'");
            return parameters.Length > 0 ? parameters[0] : null;
        }

        private static void CreateParameter(PaymentMethodDto dto, string name, string value, Guid paymentMethodId)
        {
            PaymentMethodDto.PaymentMethodParameterRow row = dto.PaymentMethodParameter.NewPaymentMethodParameterRow();
            row.PaymentMethodId = paymentMethodId;
            row.Parameter = name;
            row.Value = value;
            // New rows are Detached until added, so the row is added to the table exactly once.
            if (row.RowState == DataRowState.Detached)
            {
                dto.PaymentMethodParameter.Rows.Add(row);
            }
        }
    }
}
