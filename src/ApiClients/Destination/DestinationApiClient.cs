/*
 * Posts a document payload as JSON to the destinations send endpoint and returns the parsed reply;
 * failed statuses become exceptions through the platform error handling.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin.ApiClients.Destination
{
    internal class DestinationApiClient: PlatformApiClientBase, IDestinationApiClient
    {
        public DestinationApiClient(IHttpClientFactory clientFactory)
            : base(clientFactory.CreateClient("galvato"))
        {
        }

        public async Task<DestinationSendResponse> SendAsync(DestinationSendRequest body, CancellationToken cancellationToken = default)
        {
            // The leading slash resolves the path from the root of any base address, dropping that
            // address's own path.
            var url = new Uri("/api/v2/destinations/send", UriKind.Relative);
            var result = await PostJsonAsync<DestinationSendRequest, DestinationSendResponse>(url, body, cancellationToken);
            return HandleServerResponse(result);
        }
    }
}
