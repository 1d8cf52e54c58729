/*
 * Sends a GET to a caller-supplied relative path on a separate named client and returns the body
 * as text. Error handling is the base class's, not the platform error-body parsing.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin.ApiClients.ThirdParty.HttpStatus 
{
    internal class HttpStatusApiClient: ApiClientBase, IHttpStatusApiClient
    {
        public HttpStatusApiClient(IHttpClientFactory httpClientFactory)
            : base(httpClientFactory.CreateClient("HttpStatus"))
        {
        }

        public async Task<string> GetStatusAsync(string path, CancellationToken cancellationToken = default)
        {
            // UriKind.Relative makes an absolute path throw UriFormatException here, before any
            // request is sent.
            var url = new Uri(path, UriKind.Relative);
            var result = await GetStringAsync(url, cancellationToken);
            return HandleServerResponse(result);
        }
    }
}
