/*
 * Declares the contract for asynchronously fetching the subscription setup, with cancellation
 * defaulting to none.
 */
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin.ApiClients.Subscription
{
    interface ISubscriptionApiClient
    {
        Task<SubscriptionSetupResponse> GetSetupAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
