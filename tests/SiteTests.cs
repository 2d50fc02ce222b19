using System;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using EPiServer.DataAbstraction;
using EPiServer.Personalization.Content.UI.FrontEnd.Blocks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

public class SiteTests
{
    private static WebApplicationFactory<Program> Site(string key = null, string value = null, Platform platform = null) =>
        new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
        {
            if (key != null) b.UseSetting("EPiServer:ContentPersonalization:" + key, value);
            if (platform != null)
                b.ConfigureTestServices(s => s.ConfigureHttpClientDefaults(c => c.ConfigurePrimaryHttpMessageHandler(() => platform)));
        });

    /// <summary>Answers the add-on's calls to the platform in place of the network.</summary>
    public class Platform(HttpStatusCode status) : HttpMessageHandler
    {
        public HttpRequestMessage Request;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            return Task.FromResult(new HttpResponseMessage(status)
            {
                Content = new StringContent("[{\"name\": \"Front page\", \"api_key\": \"front-key\"}]")
            });
        }
    }

    [Theory]
    [InlineData("Environment")]
    [InlineData("ClientId")]
    [InlineData("ClientName")]
    [InlineData("ApiToken")]
    public void SiteStopsAtStartWhenARequiredSettingIsEmpty(string key)
    {
        var error = Assert.Throws<InvalidOperationException>(() => Site(key, "").CreateClient());
        Assert.Contains("episerver:ContentPersonalization:Environment, episerver:ContentPersonalization:ClientId, " +
            "episerver:ContentPersonalization:ClientName and episerver:ContentPersonalization:ApiToken", error.Message);
    }

    [Theory]
    [InlineData("Flows", "flows")]
    [InlineData("Index", "content/dashboard")]
    public async Task ManagerPageFramesThePlatformsManager(string action, string segment)
    {
        var page = await Site().CreateClient().GetStringAsync("/Main/" + action);
        Assert.Contains($"<iframe src=\"https://manager.dev.localhost:5443/site-client/{segment}\"", page);
    }

    [Fact]
    public async Task EditFormListsTheDeliveriesAndGivesTheTemplateEditor()
    {
        var platform = new Platform(HttpStatusCode.OK);
        var form = JsonDocument.Parse(await Site(platform: platform).CreateClient().GetStringAsync("/edit")).RootElement;

        Assert.Equal("https://api.dev.localhost:5443/deliveries", platform.Request.RequestUri.ToString());
        Assert.Equal("Bearer site-api-token", platform.Request.Headers.Authorization.ToString());
        Assert.Equal("epi-cms/contentediting/editors/SelectionEditor", form[1].GetProperty("clientEditingClass").GetString());
        Assert.Equal("[{\"text\":\"Front page\",\"value\":\"front-key\"}]", form[1].GetProperty("selections").GetRawText());
        var block = new ContentRecommendationsBlock();
        block.SetDefaultValues(new ContentType());
        Assert.Equal("opti-recs/MustacheEditor", form[2].GetProperty("clientEditingClass").GetString());
        Assert.Equal(block.RecommendationsTemplate, form[2].GetProperty("value").GetString());
    }

    [Fact]
    public async Task EditFormFailsWhenThePlatformRefusesTheToken()
    {
        var response = await Site(platform: new Platform(HttpStatusCode.Unauthorized)).CreateClient().GetAsync("/edit");
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("401 (Unauthorized)", await response.Content.ReadAsStringAsync());
    }
}
