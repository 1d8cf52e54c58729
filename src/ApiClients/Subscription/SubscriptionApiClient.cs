/*
 * Fetches the subscription setup as JSON and returns it as nested models. These hold per-host
 * availability, an overall available flag, the subscription name and security settings. A failed
 * status is raised through the platform error handling instead of being returned.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace galvato.MicrosoftOfficeAddin.ApiClients.Subscription
{
    /// <summary>
    /// Holds one flag per Office host; a host key missing from the JSON leaves its flag false.
    /// </summary>
    internal class AvailabilityModel
    {
        [Newtonsoft.Json.JsonProperty("excel")]
        public bool Excel { get; set; }

        [Newtonsoft.Json.JsonProperty("outlook")]
        public bool Outlook { get; set; }

        [Newtonsoft.Json.JsonProperty("powerPoint")]
        public bool PowerPoint { get; set; }

        [Newtonsoft.Json.JsonProperty("word")]
        public bool Word { get; set; }

    }

    internal class SubscriptionSetupResponse
    {
        [Newtonsoft.Json.JsonProperty("availability")]
        public AvailabilityModel Availability { get; set; }

        [Newtonsoft.Json.JsonProperty("available")]
        public bool Available { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Stays null when the JSON has no security object, so readers must check before using
        /// SilentAutoLogon.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("security")]
        public SecurityModel Security { get; set; }

    }

    internal class SecurityModel
    {
        [Newtonsoft.Json.JsonProperty("silentAutoLogon")]
        public bool SilentAutoLogon { get; set; }

    }

    internal class SubscriptionApiClient : PlatformApiClientBase, ISubscriptionApiClient
    {
        /// <summary>
        /// Shares the named "galvato" client with DestinationApiClient.
        /// </summary>
        public SubscriptionApiClient(IHttpClientFactory clientFactory)
            : base(clientFactory.CreateClient("galvato"))
        {
        }

        public async Task<SubscriptionSetupResponse> GetSetupAsync(CancellationToken cancellationToken = default)
        {
            // Resolved against a base address, this path has no leading slash and so keeps that
            // address's path: a base path of /tenant/ gives /tenant/api/v2/setup, unlike the
            // rooted destinations path.
            var url = new Uri("api/v2/setup", UriKind.Relative);
            var result = await GetJsonAsync<SubscriptionSetupResponse>(url, cancellationToken);
            return HandleServerResponse(result);
        }
    }
}
