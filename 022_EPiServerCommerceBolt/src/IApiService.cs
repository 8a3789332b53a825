/*
 * Declares the choice of target environment and the contract for calls to a remote account and
 * payment service. The calls for accounts, addresses, payment methods and authorization take a
 * token string. Capture, refund and void take only their request object.
 */
using EPiServer.Commerce.Bolt.Models;
using Microsoft.Extensions.Http;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace EPiServer.Commerce.Bolt
{
    /// <summary>
    /// Sandbox is the first member, so it is the value of any field of this type that was never
    /// set.
    /// </summary>
    public enum EnvironmentType
    {
        Sandbox,
        Production
    }

    public interface IApiService
    {
        Task<Token> GetTokenAsync(string code, string scope);

        Task<Account> GetAccountAsync(string token);

        Task<Account> DetectAccountAsync(string email);

        Task<Account> CreateAccountAsync(CreateAccount account);

        Task<Address> AddAddressAsync(Address address, string token);

        Task<string> DeleteAddressAsync(string id, string token);

        Task<Address> EditAddressAsync(Address address, string token);

        Task<PaymentMethod> AddPaymentMethodAsync(CreatePaymentMethod paymentMethod, string token);

        Task<string> DeletePaymentMethodAsync(string id, string token);

        Task<AuthorizeResponse> AuthorizeAsync(Authorize authorize, string token);

        Task<AuthorizeResponse> SavedCardAuthorizeAsync(AuthorizeSavedCard authorize, string token);

        Task<Transaction> CaptureAsync(Capture capture);

        Task<Transaction> RefundAsync(Refund refund);

        Task<Transaction> VoidAsync(Void voidRequest);
    }
}
