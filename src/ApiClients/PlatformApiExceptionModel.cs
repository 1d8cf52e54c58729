/*
 * Maps the platform's JSON error body onto properties when a request fails. The message key lands
 * in MessageText, and keys missing from the body leave defaults such as null or zero.
 */
using Newtonsoft.Json;

namespace galvato.MicrosoftOfficeAddin.ApiClients
{
    public class PlatformApiExceptionModel
    {
        [JsonProperty("errorCode")]
        public string ErrorCode { get; set; }

        [JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty("message")]
        public string MessageText { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("traceId")]
        public string TraceId { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }

    }
}
