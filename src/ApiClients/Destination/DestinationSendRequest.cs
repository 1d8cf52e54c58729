/*
 * Shapes the JSON body posted to the destinations send endpoint. Each JsonProperty name fixes the
 * key sent, and Variables goes out as a nested JSON object.
 */
namespace galvato.MicrosoftOfficeAddin.ApiClients.Destination
{
    internal class DestinationSendRequest
    {
        [Newtonsoft.Json.JsonProperty("document")]
        public string Document { get; set; }

        [Newtonsoft.Json.JsonProperty("filename")]
        public string FileName { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("valueMapper")]
        public string ValueMapper { get; set; }

        [Newtonsoft.Json.JsonProperty("variables")]
        public Newtonsoft.Json.Linq.JObject Variables { get; set; }

    }
}
