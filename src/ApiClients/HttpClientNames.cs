/*
 * Holds the constant names used to select configured HTTP clients.
 */
namespace galvato.MicrosoftOfficeAddin.ApiClients
{
    static class HttpClientNames
    {
        public const string HttpStatusClientName = "HttpStatus";
        public const string PlatformClientName = "galvato";
    }
}
