/*
 * Fetches the platform's list of deliveries. It uses a client made per call from the shared
 * options and fails on any non-success status instead of returning an empty list.
 */
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Threading.Tasks;
using EPiServer.Personalization.Content.UI.Configuration;
using EPiServer.Personalization.Content.UI.Models;
using IHttpClientFactory = EPiServer.Personalization.Content.UI.Http.IHttpClientFactory;

namespace EPiServer.Personalization.Content.UI.Services
{
    public class DeliveryService : IDeliveryService
    {
        private readonly IHttpClientFactory _httpClientFactory;
        private readonly ContentPersonalizationOptions _options;

        public DeliveryService(IHttpClientFactory httpClientFactory, ContentPersonalizationOptions options)
        {
            _httpClientFactory = httpClientFactory;
            _options = options;
        }

        public async Task<IEnumerable<DeliveryItem>> Get()
        {
            // Disposing the client here is fine because the framework factory keeps the pooled
            // handler underneath.
            using var client = _httpClientFactory.CreateClient(_options);
            using var response = await client.GetAsync("deliveries");
            // A refused token, for example 401, throws HttpRequestException to the caller; the
            // edit form test sees it as a 500.
            response.EnsureSuccessStatusCode();
            // A body that is JSON null yields null rather than an empty list.
            return await response.Content.ReadFromJsonAsync<List<DeliveryItem>>();
        }
    }
}
