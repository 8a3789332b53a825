using System;
using System.Collections.Generic;
using System.Data;
using EPiServer.Core.Internal;
using EPiServer.Framework.Cache;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Orders.Managers
{
    /// <summary>
    /// Class <c>ReturnFormStatusManager</c> checks and changes the status of return forms.
    /// </summary>
    public static class ReturnFormStatusManager
    {
        /// <summary>
        /// Status helpers for return forms. Statuses are stored as enum names in the string Status
        /// field and are tested with flag masks.
        /// </summary>
        private static Injected<OrderOptions> _orderOptions;

        /// <summary>
        /// Determines whether [is allow create exchange order] [the specified return form].
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>true, true if can create exchange order; otherwise, false.</returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        public static bool IsAllowCreateExchangeOrder(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            var status = GetReturnFormStatus(returnForm);

            // True only when the status contains no flag outside AwaitingStockReturn or
            // AwaitingCompletion. An existing exchange order then also blocks a new one.
            var returnValue = (status & (ReturnFormStatus.AwaitingStockReturn | ReturnFormStatus.AwaitingCompletion)) == status;

            // Is Exchange order created
            if (returnValue)
            {
                returnValue = ReturnExchangeManager.GetExchangeOrderForReturnForm(returnForm) == null;
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether the return form can be modified.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>
        /// true if the return is editable; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        public static bool IsReturnEditable(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            var status = GetReturnFormStatus(returnForm);

            // Only the AwaitingStockReturn status, or a value with no flags set, passes this mask
            // test.
            return (status & ReturnFormStatus.AwaitingStockReturn) == status;
        }

        /// <summary>
        /// Determines whether the return form can be cancelled.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>
        /// true if the return can be cancelled; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        public static bool IsReturnCancellable(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            var status = GetReturnFormStatus(returnForm);

            // Cancellable unless every flag in the status is Complete or Canceled.
            return (status & (ReturnFormStatus.Complete | ReturnFormStatus.Canceled)) != status;
        }

        /// <summary>
        /// Determines whether the return form can be completed.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>
        /// true if the return is completable; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        public static bool IsReturnCompletable(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            var status = GetReturnFormStatus(returnForm);

            return status == ReturnFormStatus.AwaitingCompletion;
        }

        /// <summary>
        /// Determines whether the return form can mark as awaiting completion.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>
        /// true if can mark as awaiting completion; otherwise, false.
        /// </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        public static bool IsAwaitingCompletable(OrderForm returnForm)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            var status = GetReturnFormStatus(returnForm);

            return status == ReturnFormStatus.AwaitingStockReturn;
        }

        /// <summary>
        /// Completes the return, change status and recalculate order totals.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>
        /// Completed return order form
        /// </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        [Obsolete(@"This method is no longer used, use IReturnOrderService.CompleteReturn instead. Will be removed in the next major version.")]
        public static OrderForm CompleteReturn(OrderForm returnForm)
        {
            return CompleteReturn(returnForm, true);
        }

        /// <summary>
        /// Completes the return and change status.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <param name="recalculateTotal">The recalculate total.</param>
        /// <returns> Completed return order form </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        [Obsolete(@"This method is no longer used, use IReturnOrderService.CompleteReturn instead. Will be removed in the next major version.")]
        public static OrderForm CompleteReturn(OrderForm returnForm, bool recalculateTotal)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            // The status is set before the recalculate and complete flows run, so those flows see
            // Complete.
            SetReturnFormStatus(returnForm, ReturnFormStatus.Complete);

            if (recalculateTotal)
            {
                // When recalculateTotal is true, the exchange order status is left unchanged here.
                ReturnExchangeManager.RecalculateReturnOrderForm(returnForm);
            }
            else
            {
                var exchangeOrder = ReturnExchangeManager.GetExchangeOrderForReturnForm(returnForm);
                if (exchangeOrder != null)
                {
                    // Without recalculation, a linked exchange order moves to InProgress and is
                    // saved right away, while the return form itself is left for the caller to
                    // save.
                    exchangeOrder.Status = OrderStatus.InProgress.ToString();
                    exchangeOrder.AcceptChanges();
                }
            }

            ReturnExchangeManager.ExecuteReturnFormWorkflow(ReturnExchangeManager.ReturnFormCompleteWorkflowName, returnForm);
            return returnForm;
        }

        /// <summary>
        /// Cancels the return and changes the status.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns> Cancelled return order form </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        [Obsolete(@"This method is no longer used, use IReturnOrderService.CancelReturn instead. Will be removed in the next major version.")]
        public static OrderForm CancelReturn(OrderForm returnForm)
        {
            return CancelReturn(returnForm, true);
        }

        /// <summary>
        /// Cancels the return and changes the status.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <param name="recalculateTotal">The recalculate total.</param>
        /// <returns> Cancelled return order form </returns>
        /// <exception cref="ArgumentNullException">returnForm</exception>
        [Obsolete(@"This method is no longer used, use IReturnOrderService.CancelReturn instead. Will be removed in the next major version.")]
        public static OrderForm CancelReturn(OrderForm returnForm, bool recalculateTotal)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            // The linked exchange order is cancelled and saved right away. The return form's new
            // status is left for the caller to save.
            SetReturnFormStatus(returnForm, ReturnFormStatus.Canceled);

            // Also cancel Exchange order if created.
            var exchangeOrder = ReturnExchangeManager.GetExchangeOrderForReturnForm(returnForm);
            if (exchangeOrder != null)
            {
                OrderStatusManager.CancelOrder(exchangeOrder);
                exchangeOrder.AcceptChanges();
            }

            if (recalculateTotal)
            {
                ReturnExchangeManager.RecalculateReturnOrderForm(returnForm);
            }

            return returnForm;
        }

        [Obsolete("This method is no longer used. Will be removed in the next major version.")]
        public static OrderForm AcknowledgeReceiptItems(OrderForm returnForm)
        {
            return AcknowledgeReceiptItems(returnForm, true);
        }

        [Obsolete("This method is no longer used. Will be removed in the next major version.")]
        public static OrderForm AcknowledgeReceiptItems(OrderForm returnForm, bool recalculateTotal)
        {
            if (returnForm == null)
            {
                throw new ArgumentNullException(nameof(returnForm));
            }

            SetReturnFormStatus(returnForm, ReturnFormStatus.AwaitingCompletion);

            if (recalculateTotal)
            {
                ReturnExchangeManager.RecalculateReturnOrderForm(returnForm);
            }

            return returnForm;
        }

        /// <summary>
        /// Determines whether the specified form is return order.
        /// </summary>
        /// <param name="form">The form.</param>
        /// <returns>
        /// <c>true</c> if the specified form is return order; otherwise, <c>false</c>.
        /// </returns>
        /// <exception cref="ArgumentNullException">form</exception>
        public static bool IsReturnForm(OrderForm form)
        {
            if (form == null)
            {
                throw new ArgumentNullException(nameof(form));
            }

            return form.Name == OrderForm.ReturnName;
        }

        /// <summary>
        /// Gets the return form status.
        /// </summary>
        /// <param name="returnForm">The return form.</param>
        /// <returns>The parsed status, or AwaitingStockReturn if it cannot be parsed.</returns>
        public static ReturnFormStatus GetReturnFormStatus(OrderForm returnForm)
        {
            // A missing or unparseable status reads as AwaitingStockReturn, so such forms count as
            // editable.
            return GetStatus(returnForm.Status, ReturnFormStatus.AwaitingStockReturn);
        }

        /// <summary>
        /// Gets the defined return form statuses.
        /// </summary>
        /// <returns>The names of the defined return form statuses.</returns>
        public static IEnumerable<string> GetDefinedReturnFormStatuses()
        {
            // The status list is cached under a fixed key until the status cache expiry, so rows
            // added to the database do not show until that expires or the cache is cleared.
            var returnValue = OrderCache.ReadThrough<ReturnFormStatusDto>(
                OrderCache.CreateCacheKey("returnformstatuses-"),
                null,
                _orderOptions.Service.Cache.StatusCacheExpiration,
                delegate
                {
                    var command = OrderDataHelper.CreateConfigDataCommand();
                    command.CommandText = "select * from ReturnFormStatus;";
                    command.CommandType = CommandType.Text;
                    command.Parameters = new DataParameters();
                    command.DataSet = new ReturnFormStatusDto();
                    command.TableMapping = Storage.DataHelper.MapTables(new string[] { "ReturnFormStatus" });

                    return (ReturnFormStatusDto)DataService.LoadDataSet(command).DataSet;
                });

            // Enumerated lazily. The cache is read only when the caller iterates.
            foreach (DataRow dataRow in returnValue.Tables[0].Rows)
            {
                yield return dataRow["Name"] as string;
            }
        }

        private static OrderForm SetReturnFormStatus(OrderForm returnForm, ReturnFormStatus newStatus)
        {
            returnForm.Status = newStatus.ToString();
            return returnForm;
        }

        private static T GetStatus<T>(string status, T defaultStatus) where T : struct
        {
            T returnValue;
            // TryParse sets its out value to default(T) on failure, so the default passed in is
            // put back then. Parsing is case-sensitive and also accepts numeric strings.
            if (!Enum.TryParse(status, out returnValue))
            {
                returnValue = defaultStatus;
            }
            return returnValue;
        }
    }
}
