using System;
using System.Data;
using System.Linq;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Storage;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Reads and saves the payment methods, with their parameters, shipping restrictions and markets.
    /// </summary>
    public static class PaymentManager
    {
        private const string PaymentMethodsCacheKey = "payment-methods";
        private static readonly string[] PaymentMethodTables = { "PaymentMethod", "PaymentMethodParameter", "ShippingPaymentRestriction", "MarketPaymentMethods" };
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Gets the active payment methods of the language.
        /// </summary>
        /// <param name="languageId">The language id.</param>
        public static PaymentMethodDto GetPaymentMethods(string languageId)
        {
            return GetPaymentMethods(languageId, false);
        }

        /// <summary>
        /// Gets the payment methods of the language.
        /// </summary>
        /// <param name="languageId">The language id.</param>
        /// <param name="returnInactive">if set to <c>true</c> inactive methods are returned too.</param>
        public static PaymentMethodDto GetPaymentMethods(string languageId, bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey(PaymentMethodsCacheKey, "language", languageId, returnInactive.ToString()), "[calretec_PaymentMethod_Language]",
                new DataParameter("LanguageId", languageId, DataParameterType.NVarChar, 10),
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        /// <summary>
        /// Gets the active payment methods of the market.
        /// </summary>
        /// <param name="marketId">The market id.</param>
        public static PaymentMethodDto GetPaymentMethodsByMarket(string marketId)
        {
            return GetPaymentMethodsByMarket(marketId, null);
        }

        /// <summary>
        /// Gets the active payment methods of the market in the language, or in any language when it is null.
        /// </summary>
        /// <param name="marketId">The market id.</param>
        /// <param name="languageId">The language id, or null.</param>
        public static PaymentMethodDto GetPaymentMethodsByMarket(string marketId, string languageId)
        {
            return Load(OrderCache.CreateCacheKey(PaymentMethodsCacheKey, "market", marketId, languageId ?? string.Empty), "[calretec_PaymentMethod_Market]",
                new DataParameter("MarketId", marketId, DataParameterType.NVarChar, 8),
                new DataParameter("LanguageId", (object)languageId ?? DBNull.Value, DataParameterType.NVarChar, 10));
        }

        /// <summary>
        /// Gets the payment method with the id if it is active.
        /// </summary>
        /// <param name="paymentMethodId">The payment method id.</param>
        public static PaymentMethodDto GetPaymentMethod(Guid paymentMethodId)
        {
            return GetPaymentMethod(paymentMethodId, false);
        }

        /// <summary>
        /// Gets the payment method with the id.
        /// </summary>
        /// <param name="paymentMethodId">The payment method id.</param>
        /// <param name="returnInactive">if set to <c>true</c> an inactive method is returned too.</param>
        public static PaymentMethodDto GetPaymentMethod(Guid paymentMethodId, bool returnInactive)
        {
            return Load(OrderCache.CreateCacheKey(PaymentMethodsCacheKey, "id", paymentMethodId.ToString(), returnInactive.ToString()), "[calretec_PaymentMethod_PaymentMethodId]",
                new DataParameter("PaymentMethodId", paymentMethodId, DataParameterType.UniqueIdentifier),
                new DataParameter("ReturnInactive", returnInactive, DataParameterType.Bit));
        }

        /// <summary>
        /// Saves the added, changed and deleted rows of the payment methods, and clears the cached ones.
        /// </summary>
        /// <param name="dto">The payment methods.</param>
        public static void SavePayment(PaymentMethodDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            using (var scope = new TransactionScope())
            {
                DataHelper.SaveDataSetSimple(OrderDataHelper.CreateConfigDataCommand(), dto, PaymentMethodTables);
                scope.Complete();
            }
            OrderCache.Clear();
        }

        /// <summary>
        /// Gets the active payment methods of the language that carry the system keyword, with their markets.
        /// </summary>
        /// <param name="systemName">The system keyword of the payment method.</param>
        /// <param name="languageId">The language id.</param>
        public static PaymentMethodDto GetPaymentMethodBySystemName(string systemName, string languageId)
        {
            // A copy, so that the cached methods of the language keep their other rows.
            var dto = (PaymentMethodDto)GetPaymentMethods(languageId).Copy();
            foreach (var row in dto.PaymentMethod.Where(x => !string.Equals(x.SystemKeyword, systemName, StringComparison.OrdinalIgnoreCase)).ToList())
            {
                foreach (var market in row.GetMarketPaymentMethodsRows())
                {
                    market.Delete();
                }
                row.Delete();
            }
            dto.AcceptChanges();
            return dto;
        }

        private static PaymentMethodDto Load(string cacheKey, string procedure, params DataParameter[] parameters)
        {
            return OrderCache.ReadThrough(cacheKey, null, _orderOptions.Service.Cache.PaymentCacheExpiration, delegate
            {
                var command = OrderDataHelper.CreateConfigDataCommand();
                command.CommandText = procedure;
                command.Parameters = new DataParameters();
                foreach (var parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                command.DataSet = new PaymentMethodDto();
                command.TableMapping = DataHelper.MapTables(PaymentMethodTables);
                return (PaymentMethodDto)DataService.LoadDataSet(command).DataSet;
            });
        }
    }
}
