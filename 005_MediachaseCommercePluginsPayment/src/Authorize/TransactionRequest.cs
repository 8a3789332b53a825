/*
 * Immutable holder for the login name, transaction key and test-mode flag that AuthorizeNetService
 * reads when it builds its gateway clients.
 */
namespace Mediachase.Commerce.Plugins.Payment.Authorize
{
    internal class TransactionRequest
    {
        public string User { get; }
        public string Password { get; }
        public bool TestMode { get; }

        public TransactionRequest(string user, string password, bool testMode)
        {
            User = user;
            Password = password;
            TestMode = testMode;
        }
    }
}
