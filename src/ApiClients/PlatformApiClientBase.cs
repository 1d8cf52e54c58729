/*
 * Turns platform responses into data or exceptions. A success status returns the payload;
 * otherwise the error body is read as a platform error model, and a body that is not JSON leads to
 * a generic ApiException with the status and raw text.
 */
using System.Net.Http;
using galvato.MicrosoftOfficeAddin.Exceptions;
using Newtonsoft.Json;

namespace galvato.MicrosoftOfficeAddin.ApiClients
{
    internal abstract class PlatformApiClientBase : ApiClientBase
    {
        protected PlatformApiClientBase(HttpClient httpClient)
            : base(httpClient)
        {
        }

        protected override T HandleServerResponse<T>(ApiResponse<T> response)
        {
            if (response.IsSuccessStatusCode)
            {
                return response.Data;
            }

            // Only JsonException is caught, so unparsable bodies fall through to the generic
            // exception below; e.g. a 500 with body oops gives "Server returned a
            // InternalServerError with" followed by oops.
            try
            {
                var platformApiException = JsonConvert.DeserializeObject<PlatformApiExceptionModel>(response.ErrorContent);
                throw new PlatformApiException(platformApiException);
            }
            catch (JsonException)
            {
                // We could not deserialize into an APIException
            }

            throw new ApiException($"Server returned a {response.StatusCode} with\n\n{response.ErrorContent}");
        }
    }
}
