/*
 * Synchronous helpers for ODP schema REST calls on an HttpClient whose BaseAddress and x-api-key
 * header the caller sets, so paths such as v3/schema/objects/customers/fields are relative. Each
 * helper blocks on the request and logs a non-success status, also passing it to the notifier. It
 * reports failure through an out errorCount of 0 or 1 rather than by throwing
 * HttpRequestException, while other exceptions still reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using EPiServer.Commerce.ODP.Internal.Models;
using Microsoft.Extensions.Logging;

namespace EPiServer.Commerce.ODP.Internal
{
    public static class HttpClientExtensions
    {
        /// <summary>
        /// Gets Fields from specified Object in ODP.
        /// </summary>
        /// <param name="httpClient">httpClient.</param>
        /// <param name="uiNotifier">UI notifier.</param>
        /// <param name="logger">logger.</param>
        /// <param name="objectName">Object name.</param>
        /// <param name="errorCount">Error count result.</param>
        public static IEnumerable<SchemaObjectField> GetFields(this HttpClient httpClient, Action<string> uiNotifier, ILogger logger, string objectName, out int errorCount)
        {
            // Declared outside the try so the check after the catch can tell whether any response
            // arrived.
            HttpResponseMessage response = null;
            errorCount = 0;
            try
            {
                // GetAwaiter().GetResult() blocks and rethrows the original exception rather than
                // an AggregateException, which lets the HttpRequestException catch below match it.
                response = httpClient.GetAsync($"v3/schema/objects/{objectName}/fields").GetAwaiter().GetResult();
                // validate if error response
                if (!response.IsSuccessStatusCode)
                {
                    // Uses the request URI recorded on the response to name the endpoint that
                    // failed.
                    var errorMsg = $"Error connecting to {response.RequestMessage.RequestUri?.ToString()}";
                    logger.LogError(errorMsg);
                    uiNotifier?.Invoke(errorMsg);
                    errorCount += 1;
                }
            }
            catch (HttpRequestException)
            {
                // Transport failures are only counted here; they are not logged or shown to the
                // user.
                errorCount += 1;
            }
            // Null tells the caller that the fields are unknown; CustomerExporter replaces it with
            // an empty list.
            if (response == null || !response.IsSuccessStatusCode)
            {
                return null;
            }
            // The body is read as a JSON array with the default System.Text.Json options, so
            // property names must match the way SchemaObjectField declares them.
            return System.Text.Json.JsonSerializer.Deserialize<IEnumerable<SchemaObjectField>>(response.Content.ReadAsStringAsync().GetAwaiter().GetResult());
        }

        /// <summary>
        /// Create field to Object in ODP.
        /// </summary>
        /// <param name="httpClient">httpClient.</param>
        /// <param name="createField">Create field model.</param>
        /// <param name="uiNotifier">UI notifier.</param>
        /// <param name="logger">logger.</param>
        /// <param name="objectName">Object name.</param>
        /// <param name="errorCount">Error count result.</param>
        public static void CreateField(this HttpClient httpClient, SchemaObjectCreateField createField, Action<string> uiNotifier, ILogger logger, string objectName, out int errorCount)
        {
            // Set first so the out value is defined on every path, including the catch.
            errorCount = 0;
            try
            {
                // Posts the field model as a UTF-8 JSON body; only the status code is checked, and
                // the response body is not read.
                HttpResponseMessage response = httpClient.PostAsync($"v3/schema/objects/{objectName}/fields",
                                                                  new StringContent(System.Text.Json.JsonSerializer.Serialize(createField),
                                                                                    Encoding.UTF8,
                                                                                    "application/json"))
                                                            .GetAwaiter().GetResult();
                // validate if error response
                if (!response.IsSuccessStatusCode)
                {
                    var errorMsg = $"Error connecting to {response.RequestMessage.RequestUri?.ToString()}";
                    logger.LogError(errorMsg);
                    uiNotifier?.Invoke(errorMsg);
                    errorCount += 1;
                }
            }
            catch (HttpRequestException)
            {
                errorCount += 1;
            }
        }

        /// <summary>
        /// Create identifier to Schema in ODP.
        /// </summary>
        /// <param name="httpClient">httpClient.</param>
        /// <param name="createIdentifier">Create identifier model.</param>
        /// <param name="uiNotifier">UI notifier.</param>
        /// <param name="logger">logger.</param>
        /// <param name="errorCount">Error count result.</param>
        public static void CreateIdentifier(this HttpClient httpClient, CreateIdentifier createIdentifier, Action<string> uiNotifier, ILogger logger, out int errorCount)
        {
            // Set first so the out value is defined on every path, including the catch.
            errorCount = 0;
            try
            {
                // Identifiers are posted to one schema-wide endpoint rather than to a path for
                // each object, so no object name is taken.
                HttpResponseMessage response = httpClient.PostAsync("v3/schema/identifiers",
                                                                  new StringContent(System.Text.Json.JsonSerializer.Serialize(createIdentifier),
                                                                                    Encoding.UTF8,
                                                                                    "application/json"))
                                                                                    .GetAwaiter().GetResult();
                // validate if error response
                if (!response.IsSuccessStatusCode)
                {
                    var errorMsg = $"Error connecting to {response.RequestMessage.RequestUri?.ToString()}";
                    logger.LogError(errorMsg);
                    uiNotifier?.Invoke(errorMsg);
                    errorCount += 1;
                }
            }
            catch (HttpRequestException)
            {
                errorCount += 1;
            }
        }
    }
}
