using System;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	/// <summary>
	/// Carries the chosen transaction type and payment id from the transaction type control up to
	/// OrderPaymentProcess.
	/// </summary>
	public class NewPaymentEventArgs : EventArgs
	{
		/// <summary>
		/// Gets or sets the type of the transaction.
		/// </summary>
		/// <value>The type of the transaction.</value>
		public TransactionType TransactionType { get; set; }

		/// <summary>
		/// Gets or sets the payment id.
		/// </summary>
		/// <value>The payment id.</value>
		public int PaymentId { get; set; }
		/// <summary>
		/// Initializes a new instance of the <see cref="NewPaymentEventArgs"/> class.
		/// </summary>
		public NewPaymentEventArgs()
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="NewPaymentEventArgs"/> class.
		/// </summary>
		/// <param name="transactionType">Type of the transaction.</param>
		/// <param name="paymentId">The payment id.</param>
		public NewPaymentEventArgs(TransactionType transactionType, int paymentId)
		{
			// Both values are read by OrderPaymentProcess.OnBubbleEvent to rebind the payment
			// method list.
			TransactionType = transactionType;
			PaymentId = paymentId;
		}

	}
}
