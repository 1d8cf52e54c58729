/*
 * Holds the destinations send reply: a success flag, an optional error message and the apiResponse
 * JSON kept unparsed as a token.
 */
namespace galvato.MicrosoftOfficeAddin.ApiClients.Destination
{
    internal class DestinationSendResponse
    {
        [Newtonsoft.Json.JsonProperty("apiResponse")]
        public Newtonsoft.Json.Linq.JToken ApiResponse { get; set; }

        [Newtonsoft.Json.JsonProperty("errorMessage")]
        public string ErrorMessage { get; set; }

        [Newtonsoft.Json.JsonProperty("success")]
        public bool Success { get; set; }

    }
}
