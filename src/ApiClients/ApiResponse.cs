/*
 * Bundles one HTTP call's outcome for response handlers: the deserialized data, a success flag,
 * the status code and the raw error body.
 */
using System.Net;

namespace galvato.MicrosoftOfficeAddin.ApiClients
{
    public class ApiResponse<T>
    {
        public T Data { get; set; }

        public bool IsSuccessStatusCode { get; set; }

        public string ErrorContent { get; set; }

        public HttpStatusCode StatusCode { get; set; }
    }
}
