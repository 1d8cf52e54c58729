/*
 * Declares the contract for asynchronously fetching a status string for a given path, cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin.ApiClients.ThirdParty.HttpStatus
{
    interface IHttpStatusApiClient
    {
        Task<string> GetStatusAsync(string path, CancellationToken cancellationToken = default(CancellationToken));
    }
}
