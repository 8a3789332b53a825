/*
 * Wraps an HTTP payment and account API behind async methods that never throw to the caller. The
 * constructor configures one HttpClient with a base address and two key headers that go on every
 * call. Each public method returns its own error text on null or empty input without sending.
 * Otherwise it sends a JSON or form body, adding a bearer token or an X-Nonce header to that
 * request only. A success body is deserialized into the result type. A failure yields the same
 * type with ErrorMessage set from GetError or from the caught exception, or a plain string for the
 * delete methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using EPiServer.Commerce.Bolt.Models;
using Microsoft.Extensions.Logging;

namespace EPiServer.Commerce.Bolt
{
    /// <summary>
    /// Failures surface as data, not exceptions: a returned object with ErrorMessage set, or a
    /// non-empty string from the delete methods.
    /// </summary>
    public class ApiService : IApiService
    {
        /// <summary>
        /// Shared by all calls; per-call headers are added to each HttpRequestMessage rather than
        /// to DefaultRequestHeaders, so a token or nonce never carries over to another request.
        /// </summary>
        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;
        private readonly BoltOptions _boltOptions;
        /// <summary>
        /// Default options, used both to serialize request bodies and to parse error bodies;
        /// success bodies are parsed without options, which gives the same default behaviour.
        /// </summary>
        private readonly JsonSerializerOptions _serializerOptions = new();

        public ApiService(
            IHttpClientFactory httpClientFactory, 
            ILogger<ApiService> logger,
            BoltOptions boltOptions)
        {
            // The "Bolt" name matches the client registered by AddBolt; CreateClient returns a new
            // HttpClient instance, so the default headers added below are not duplicated across
            // instances.
            _httpClient = httpClientFactory.CreateClient("Bolt");
            // Only EnvironmentType.Production selects the live host; every other value selects the
            // sandbox host.
            var url = boltOptions.EnvironmentType == EnvironmentType.Production ? "https://api.bolt.com" : "https://api-sandbox.bolt.com";
            // A configured base address (a stand-in on this machine) takes the place of both hosts.
            if (!string.IsNullOrEmpty(boltOptions.BaseUrl))
                url = boltOptions.BaseUrl;
            // Relative request paths such as "v1/account" resolve against this base address.
            _httpClient.BaseAddress = new Uri(url);
            // Default headers, so both keys accompany every request this client sends, including
            // the token exchange.
            _httpClient.DefaultRequestHeaders.Add("X-Publishable-Key", boltOptions.PublishableKey);
            _httpClient.DefaultRequestHeaders.Add("X-API-Key", boltOptions.ApiKey);
            _logger = logger;
            _boltOptions = boltOptions;
        }

        /// <summary>
        /// Posts a new address as JSON; the token is optional, and without it the request carries
        /// only the key headers.
        /// </summary>
        public async Task<Address> AddAddressAsync(Address address, string token)
        {
            if(address is null)
                return new Address { ErrorMessage = "Address is null" };
            try
            {

                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/account/addresses");
                request.Content = CreateJson(address);
                if(!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                // A success body that is the JSON literal null deserializes to a null result
                // rather than an object with ErrorMessage.
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Address>(res);

                // Non-success bodies are logged raw before GetError parses them. If that body is
                // not the expected error JSON, GetError throws and the catch returns the parse
                // exception message instead.
                _logger.LogError(res);
                return new Address { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                // The same exception message is logged here and handed back as the result's
                // ErrorMessage.
                _logger.LogError(ex, $"{ex.Message}");
                return new Address { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Same flow as AddAddressAsync, posting the payment method to the payment-methods
        /// endpoint.
        /// </summary>
        public async Task<PaymentMethod> AddPaymentMethodAsync(CreatePaymentMethod paymentMethod, string token)
        {
            if (paymentMethod is null)
                return new PaymentMethod { ErrorMessage = "Create payment method is null" };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/account/payment_methods");
                request.Content = CreateJson(paymentMethod);
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<PaymentMethod>(res);

                _logger.LogError(res);
                return new PaymentMethod { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new PaymentMethod { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Authorizes a transaction; unlike the account calls, it also sends an X-Nonce header
        /// alongside the optional token.
        /// </summary>
        public async Task<AuthorizeResponse> AuthorizeAsync(Authorize authorize, string token)
        {
            if (authorize is null)
                return new AuthorizeResponse { ErrorMessage = "Authorize is null" };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/merchant/transactions/authorize");
                request.Content = CreateJson(authorize);
                // The nonce is the local clock's tick count in lowercase hex, so 255 ticks would
                // give "ff"; two requests within the same tick send the same value.
                request.Headers.Add("X-Nonce", DateTime.Now.Ticks.ToString("x"));
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<AuthorizeResponse>(res);

                _logger.LogError(res);
                return new AuthorizeResponse { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new AuthorizeResponse { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Takes no token, so the request is authenticated only by the two key headers set in the
        /// constructor.
        /// </summary>
        public async Task<Transaction> CaptureAsync(Capture capture)
        {
            if (capture is null)
                return new Transaction { ErrorMessage = "Capture is null" };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/merchant/transactions/capture");
                request.Content = CreateJson(capture);
                request.Headers.Add("X-Nonce", DateTime.Now.Ticks.ToString("x"));

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Transaction>(res);

                _logger.LogError(res);
                return new Transaction { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Transaction { ErrorMessage = ex.Message };
            }
        }

        public async Task<Account> CreateAccountAsync(CreateAccount account)
        {
            if (account is null)
                return new Account { ErrorMessage = "Create account is null" };

            try
            {
                // Needs no per-request headers, so PostAsync on the shared client is enough.
                var response = await _httpClient.PostAsync("v1/account", CreateJson(account));
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Account>(res);

                _logger.LogError(res);
                return new Account { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Account { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Returns an empty string on success and error text otherwise, so callers test the result
        /// for emptiness instead of inspecting an object.
        /// </summary>
        public async Task<string> DeleteAddressAsync(string id, string token)
        {
            if (string.IsNullOrEmpty(id))
                return "Id is null";

            try
            {
                // The id is inserted into the path exactly as passed.
                using var request = new HttpRequestMessage(HttpMethod.Delete, $"v1/account/addresses/{id}");
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return string.Empty;

                _logger.LogError(res);
                // GetError's output is returned directly, so the caller sees the server's joined
                // messages.
                return GetError(res);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return ex.Message;
            }
        }

        public async Task<string> DeletePaymentMethodAsync(string id, string token)
        {
            if (string.IsNullOrEmpty(id))
                return "Id is null";

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Delete, $"v1/account/payment_methods/{id}");
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return string.Empty;

                _logger.LogError(res);
                return GetError(res);
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return ex.Message;
            }
        }

        /// <summary>
        /// Looks an account up by email with an unauthenticated GET that carries only the key
        /// headers.
        /// </summary>
        public async Task<Account> DetectAccountAsync(string email)
        {
            if (string.IsNullOrEmpty(email))
                return new Account { ErrorMessage = "Email is null" };

            try
            {
                // Escaping keeps reserved characters from splitting the query; for example "a+b@x"
                // becomes "a%2Bb%40x".
                var response = await _httpClient.GetAsync($"v1/account/exists?email={Uri.EscapeDataString(email)}");
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Account>(res);

                _logger.LogError(res);
                return new Account { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Account { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Updates by posting to the address's own path; a null Id produces a path ending in
        /// "addresses/".
        /// </summary>
        public async Task<Address> EditAddressAsync(Address address, string token)
        {
            if (address is null)
                return new Address { ErrorMessage = "Address is null" };
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/account/addresses/{address.Id}");
                request.Content = CreateJson(address);
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Address>(res);

                _logger.LogError(res);
                return new Address { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Address { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// The only method where the token is required, since reading the account is meaningless
        /// without it.
        /// </summary>
        public async Task<Account> GetAccountAsync(string token)
        {
            if (string.IsNullOrEmpty(token))
                return new Account { ErrorMessage = "Token is null" };

            try
            {
                // The leading slash makes this path root-relative, so it resolves against the host
                // alone and ignores any path segment in the base address.
                using var request = new HttpRequestMessage(HttpMethod.Get, "/v1/account");
                request.Headers.Add("Authorization", $"Bearer {token}");

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Account>(res);

                _logger.LogError(res);
                return new Account { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Account { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Exchanges an authorization code for a token with a form-encoded POST instead of JSON.
        /// </summary>
        public async Task<Token> GetTokenAsync(string code, string scope)
        {
            if (string.IsNullOrEmpty(code))
                return new Token { ErrorMessage = "Code is null" };

            try
            {
                // The publishable key and API key double as client id and client secret, in
                // addition to being sent as default headers.
                var parameters = new List<KeyValuePair<string, string>>
                {
                    new("code", code),
                    new("client_id", _boltOptions.PublishableKey),
                    new("client_secret", _boltOptions.ApiKey),
                    new("grant_type", "authorization_code"),
                    new("scope", scope)
                };                

                var response = await _httpClient.PostAsync("v1/oauth/token", new FormUrlEncodedContent(parameters));
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Token>(res);

                _logger.LogError(res);
                return new Token { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Token { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Refunds post to the credit endpoint and carry a nonce but no token.
        /// </summary>
        public async Task<Transaction> RefundAsync(Refund refund)
        {
            if (refund is null)
                return new Transaction { ErrorMessage = "Refund is null" };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/merchant/transactions/credit");
                request.Content = CreateJson(refund);
                request.Headers.Add("X-Nonce", DateTime.Now.Ticks.ToString("x"));

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Transaction>(res);

                _logger.LogError(res);
                return new Transaction { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Transaction { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Posts to the same authorize endpoint as AuthorizeAsync; only the body type differs, so
        /// the server tells a saved-card request from a new-card one by its payload.
        /// </summary>
        public async Task<AuthorizeResponse> SavedCardAuthorizeAsync(AuthorizeSavedCard authorize, string token)
        {
            if (authorize is null)
                return new AuthorizeResponse { ErrorMessage = "Authorize saved card is null" };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/merchant/transactions/authorize");
                request.Content = CreateJson(authorize);
                if (!string.IsNullOrEmpty(token))
                    request.Headers.Add("Authorization", $"Bearer {token}");
                request.Headers.Add("X-Nonce", DateTime.Now.Ticks.ToString("x"));

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<AuthorizeResponse>(res);

                _logger.LogError(res);
                return new AuthorizeResponse { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new AuthorizeResponse { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Voids a transaction with the same nonce-only pattern as CaptureAsync and RefundAsync.
        /// </summary>
        public async Task<Transaction> VoidAsync(Models.Void voidRequest)
        {
            if (voidRequest is null)
                return new Transaction { ErrorMessage = "Void request is null" };

            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, $"v1/merchant/transactions/void");
                request.Content = CreateJson(voidRequest);
                request.Headers.Add("X-Nonce", DateTime.Now.Ticks.ToString("x"));

                var response = await _httpClient.SendAsync(request);
                var res = await response.Content.ReadAsStringAsync();
                if (response.IsSuccessStatusCode)
                    return JsonSerializer.Deserialize<Transaction>(res);

                _logger.LogError(res);
                return new Transaction { ErrorMessage = GetError(res) };
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, $"{ex.Message}");
                return new Transaction { ErrorMessage = ex.Message };
            }
        }

        /// <summary>
        /// Serializes by the static type T, so a subtype passed through a base-typed variable loses
        /// its extra properties; the body is labelled UTF-8 JSON.
        /// </summary>
        private HttpContent CreateJson<T>(T record)
        {
            return new StringContent(JsonSerializer.Serialize(record, _serializerOptions), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Joins every error message with a newline, so errors "a" and "b" become "a\nb". An empty
        /// errors array yields an empty string, the same value the delete methods return on
        /// success. A body without the expected shape throws, and the caller's catch turns that
        /// into its ErrorMessage.
        /// </summary>
        private string GetError(string error)
        {
            var e = JsonSerializer.Deserialize<ErrorResponse>(error, _serializerOptions);
            return string.Join("\n", e.Errors.Select(x => x.Message));
        }

        /// <summary>
        /// Mapped from the error body's "result" object, but GetError reads only the errors list.
        /// </summary>
        private class Result
        {
            [JsonPropertyName("success")]
            public bool Success { get; set; }
        }
        /// <summary>
        /// One entry of the error body's "errors" array; only Message is used.
        /// </summary>
        private class ErrorMessage
        {
            [JsonPropertyName("code")]
            public long Code { get; set; }
            [JsonPropertyName("message")]
            public string Message { get; set; }
        }
        /// <summary>
        /// Shape expected for non-success response bodies by GetError.
        /// </summary>
        private class ErrorResponse
        {
            [JsonPropertyName("result")]
            public Result Result { get; set; }
            [JsonPropertyName("errors")]
            public List<ErrorMessage> Errors { get; set; }
        }
    }
}
