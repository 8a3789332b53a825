/*
 * Immutable pairing of a gateway response with a flag saying whether the transaction was captured
 * or settled; it stores only what its constructor receives.
 */
using AuthorizeNet;

namespace Mediachase.Commerce.Plugins.Payment.Authorize
{
    internal class TransactionResponse
    {
        public IGatewayResponse Response { get; }
        public bool IsTransactionCapturedOrSettled { get; }

        public TransactionResponse(IGatewayResponse response, bool isTransactionCapturedOrSettled)
        {
            Response = response;
            IsTransactionCapturedOrSettled = isTransactionCapturedOrSettled;
        }
    }
}
