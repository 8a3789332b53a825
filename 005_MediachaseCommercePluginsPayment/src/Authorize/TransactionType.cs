using System.Net;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Plugins.Payment.Authorize
{
	/// <summary>
	/// Available transaction types.
	/// </summary>
	public enum TransactionType
	{
		/// <summary>
		/// Specifies pre-authorization only.
		/// </summary>
		Authorization = 0,
		/// <summary>
		/// Specifies that combine the Authorization and Prior Authorization and Capture.
		/// </summary>
		Sale = 1
	}
}
