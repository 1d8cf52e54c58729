using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
 using galvato.MicrosoftOfficeAddin.Exceptions;

namespace galvato.MicrosoftOfficeAddin.ApiClients
{
    /// <summary>
    /// Each Get and Post helper returns the status along with the data, so deciding whether to
    /// throw is left to HandleServerResponse or to the caller.
    /// </summary>
    internal abstract class ApiClientBase
    {
        /// <summary>
        /// Every request goes through this shared client, so its base address, headers and timeout
        /// apply to all derived clients.
        /// </summary>
        private readonly HttpClient _httpClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApiClientBase"/> class.
        /// </summary>
        protected ApiClientBase(HttpClient httpClient)
        {
            // The client is injected and never disposed here; its lifetime belongs to whoever
            // created it.
            _httpClient = httpClient;
        }

        /// <summary>
        /// Gets the response as a byte array.
        /// </summary>
        /// <param name="cancellationToken">Optional <see cref="CancellationToken"/></param>
        /// <returns>The response as a byte array.</returns>
        protected async Task<ApiResponse<byte[]>> GetByteArrayAsync(Uri requestUri, CancellationToken cancellationToken = default)
        {
            // A transport failure or cancellation surfaces as an exception from GetAsync, not as
            // an ApiResponse.
            var response = await _httpClient.GetAsync(requestUri, cancellationToken).ConfigureAwait(false);
            // The body is read once, as bytes on success or as text on failure, since binary data
            // is not useful as error text.
            var data = response.IsSuccessStatusCode ? await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false) : default;
            var errorContent = response.IsSuccessStatusCode ? default : await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            return new ApiResponse<byte[]>
            {
                Data = data,
                ErrorContent = errorContent,
                IsSuccessStatusCode = response.IsSuccessStatusCode,
                StatusCode = response.StatusCode,
            };
        }

        /// <summary>
        /// Gets JSON response and deserializes the JSON to a <see cref="TResponse"/> instance;
        /// </summary>
        /// <typeparam name="TResponse">Response type.</typeparam>
        /// <param name="requestUri">Request URI.</param>
        /// <param name="cancellationToken">Optional <see cref="CancellationToken"/></param>
        /// <returns>Deserialized JSON response to a <see cref="TResponse"/>.</returns>
        protected async Task<ApiResponse<TResponse>> GetJsonAsync<TResponse>(Uri requestUri, CancellationToken cancellationToken = default)
        {
            var response = await _httpClient.GetAsync(requestUri, cancellationToken).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            // Only a successful body is deserialized; a failed body goes to ErrorContent
            // untouched, so an HTML or plain-text error page does not make JsonConvert throw here.
            var model = response.IsSuccessStatusCode ? JsonConvert.DeserializeObject<TResponse>(content) : default;
            var errorContent = response.IsSuccessStatusCode ? default : content;

            return new ApiResponse<TResponse>
            {
                Data = model,
                ErrorContent = errorContent,
                IsSuccessStatusCode = response.IsSuccessStatusCode,
                StatusCode = response.StatusCode,
            };
        }

        /// <summary>
        /// Gets the response as a string. The caller is responsible for validating the response.
        /// </summary>
        /// <param name="cancellationToken">Optional <see cref="CancellationToken"/></param>
        /// <returns>Raw string response from the API</returns>
        protected async Task<ApiResponse<string>> GetStringAsync(Uri requestUri, CancellationToken cancellationToken = default)
        {
            var response = await _httpClient.GetAsync(requestUri, cancellationToken).ConfigureAwait(false);
            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var data = response.IsSuccessStatusCode ? content : default;
            var errorContent = response.IsSuccessStatusCode ? default : content;

            return new ApiResponse<string>
            {
                Data = data,
                ErrorContent = errorContent,
                IsSuccessStatusCode = response.IsSuccessStatusCode,
                StatusCode = response.StatusCode,
            };
        }

        /// <summary>
        /// Handles server response. Exception can be thrown if the response wasn't deserialized or wasn't successful.
        /// </summary>
        /// <exception cref="ApiException">Throws exception if there was a problem connecting to the server</exception>
        /// <typeparam name="T">Type of response model.</typeparam>
        /// <param name="response">Server response to handle.</param>
        /// <returns>Response model.</returns>
        protected virtual T HandleServerResponse<T>(ApiResponse<T> response)
        {
            if (response.IsSuccessStatusCode)
            {
                // On success Data is returned as is, which may be null or default when the body
                // was empty or the JSON literal null; no null check happens here.
                return response.Data;
            }

            // The status code enum renders by name, e.g. "Server returned a NotFound with"
            // followed by a blank line and the server's body; a null ErrorContent leaves that part
            // empty.
            throw new ApiException($"Server returned a {response.StatusCode} with" +
                "\n\n" +
                $"{response.ErrorContent}");
        }

        /// <summary>
        /// Posts request as JSON content and returns the deserialized JSON to a <see cref="TResponse"/> instance.
        /// </summary>
        /// <typeparam name="TRequest">Request type.</typeparam>
        /// <typeparam name="TResponse">Response type.</typeparam>
        /// <param name="requestUri">Request URI.</param>
        /// <param name="request"><see cref="TRequest"/> to post.</param>
        /// <param name="cancellationToken">Optional <see cref="CancellationToken"/></param>
        /// <returns>Deserialized JSON response to a <see cref="TResponse"/>.</returns>
        protected async Task<ApiResponse<TResponse>> PostJsonAsync<TRequest, TResponse>(Uri requestUri, TRequest request, CancellationToken cancellationToken = default)
        {
            // Indented formatting only makes the request body larger; the server gets the same
            // JSON values.
            var requestJson = JsonConvert.SerializeObject(request, Formatting.Indented);
            // The content is disposed once PostAsync has sent the request, so nothing after the
            // send may rely on it.
            using (var content = new StringContent(requestJson, Encoding.UTF8, "application/json"))
            {
                var response = await _httpClient.PostAsync(requestUri, content, cancellationToken).ConfigureAwait(false);
                // Unlike the GET helpers, the body is read whether or not the call succeeded, and
                // ErrorContent below is set to it on success too, so callers cannot tell a failure
                // from a non-empty ErrorContent.
                var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var data = response.IsSuccessStatusCode ? JsonConvert.DeserializeObject<TResponse>(responseContent) : default;

                return new ApiResponse<TResponse>
                {
                    Data = data,
                    ErrorContent = responseContent,
                    IsSuccessStatusCode = response.IsSuccessStatusCode,
                    StatusCode = response.StatusCode,
                };
            }
        }
    }
}
