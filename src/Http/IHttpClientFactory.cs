/*
 * Declares how to obtain an HttpClient for a given set of personalization options.
 */
using EPiServer.Personalization.Content.UI.Configuration;
using System.Net.Http;

namespace EPiServer.Personalization.Content.UI.Http
{
    public interface IHttpClientFactory
    {
        HttpClient CreateClient(ContentPersonalizationOptions options);
    }
}
