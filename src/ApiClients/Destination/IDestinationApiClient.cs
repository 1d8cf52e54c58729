/*
 * Declares the contract for sending a destination request asynchronously and returning its
 * response, cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin.ApiClients.Destination
{
    interface IDestinationApiClient
    {
        Task<DestinationSendResponse> SendAsync(DestinationSendRequest request, CancellationToken cancellationToken = default(CancellationToken));
    }
}
