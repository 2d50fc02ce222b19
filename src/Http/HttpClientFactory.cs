/*
 * Adapts the framework's pooled System.Net.Http.IHttpClientFactory to the add-on's own factory
 * interface. It hands out a client preset for the platform API from whatever options the caller
 * passes.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using EPiServer.Personalization.Content.UI.Configuration;

namespace EPiServer.Personalization.Content.UI.Http
{
    /// <summary>
    /// Gives a client for the platform's API, on the framework's pooled handlers.
    /// </summary>
    public class HttpClientFactory : IHttpClientFactory
    {
        private readonly System.Net.Http.IHttpClientFactory _clients;

        public HttpClientFactory(System.Net.Http.IHttpClientFactory clients)
        {
            _clients = clients;
        }

        public HttpClient CreateClient(ContentPersonalizationOptions options)
        {
            // Each call gets a new client instance, so the headers set below stay on this client
            // and don't reach other users of the framework factory.
            var client = _clients.CreateClient();
            client.BaseAddress = new Uri($"https://api.{options.Environment}/");
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", options.ApiToken);
            return client;
        }
    }
}
