/*
 * One delivery from the platform's deliveries list, read from its JSON name and api_key fields.
 */
using System.Text.Json.Serialization;

namespace EPiServer.Personalization.Content.UI.Models
{
    public class DeliveryItem
    {
        [JsonPropertyName("name")]
        public string Name { get; set; }

        [JsonPropertyName("api_key")]
        public string APIKey { get; set; }
    }
}
