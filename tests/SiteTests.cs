/*
 * End-to-end tests that boot the site in memory through WebApplicationFactory. Each test can
 * override one setting under EPiServer:ContentPersonalization and can swap in a handler that
 * answers platform calls in place of the network. Together they check four things: empty required
 * settings stop startup, the manager page frames the platform's manager, the edit form lists
 * deliveries fetched with the bearer token and fails when the token is refused, and pages carry
 * the scripts and block markup.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

public class SiteTests
{
    /// <summary>
    /// A new factory per call gives each test its own host. When given, platform becomes the
    /// primary handler of every client the framework factory makes, which includes those from
    /// HttpClientFactory, so no platform call leaves the process.
    /// </summary>
    private static WebApplicationFactory<Program> Site(string key = null, string value = null, Platform platform = null) =>
        new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
        {
            // The prefix matches the section the site binds for ContentPersonalizationOptions:
            // EPiServer: plus the type name with Options removed.
            if (key != null) b.UseSetting("EPiServer:ContentPersonalization:" + key, value);
            if (platform != null)
                b.ConfigureTestServices(s => s.ConfigureHttpClientDefaults(c => c.ConfigurePrimaryHttpMessageHandler(() => platform)));
        });

    // Answers the add-on's calls to the platform in place of the network.
    public class Platform(HttpStatusCode status) : HttpMessageHandler
    {
        /// <summary>
        /// Keeps the last request sent, for assertions. Every response carries the same
        /// one-delivery JSON whatever the status.
        /// </summary>
        public HttpRequestMessage Request;

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            Request = request;
            return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent("[{\"name\": \"Front\", \"api_key\": \"front-key\"}]") });
        }
    }

    [Theory]
    [InlineData("Environment")]
    [InlineData("ClientId")]
    [InlineData("ClientName")]
    [InlineData("ApiToken")]
    public void SiteStopsAtStartWhenARequiredSettingIsEmpty(string key)
    {
        // CreateClient starts the host, which runs the startup filters, so validation throws here
        // rather than on a request.
        var error = Assert.Throws<InvalidOperationException>(() => Site(key, "").CreateClient());
        Assert.StartsWith("Episerver Content Personalization requires", error.Message);
        // The message spells the prefix episerver while the site binds EPiServer; configuration
        // keys are case-insensitive, so both name the same setting.
        Assert.Contains("episerver:ContentPersonalization:" + key, error.Message);
    }

    [Theory]
    [InlineData("Flows", "flows")]
    [InlineData("Index", "content/dashboard")]
    public async Task ManagerPageFramesThePlatformsManager(string action, string segment)
    {
        var page = await Site().CreateClient().GetStringAsync("/Main/" + action);
        // Each action maps to its own path under the manager host: Flows to flows, Index to
        // content/dashboard.
        Assert.Contains($"<iframe src=\"https://manager.dev.localhost:5443/site-client/{segment}\"", page);
    }

    [Fact]
    public async Task EditFormListsTheDeliveriesAndGivesTheTemplateEditor()
    {
        var platform = new Platform(HttpStatusCode.OK);
        var form = JsonDocument.Parse(await Site(platform: platform).CreateClient().GetStringAsync("/edit")).RootElement;

        // The handler saw the request, showing the delivery list came through DeliveryService with
        // the configured base address and token.
        Assert.Equal("https://api.dev.localhost:5443/deliveries", platform.Request.RequestUri.ToString());
        Assert.Equal("Bearer site-api-token", platform.Request.Headers.Authorization.ToString());
        // Indexes follow the order in which reflection returns the block's properties; the
        // delivery property gets the selection editor.
        Assert.Equal("epi-cms/contentediting/editors/SelectionEditor", form[1].GetProperty("clientEditingClass").GetString());
        // Each delivery's name becomes the item's text and its api_key the value, taken from the
        // handler's JSON.
        Assert.Equal("[{\"text\":\"Front\",\"value\":\"front-key\"}]", form[1].GetProperty("selections").GetRawText());
        Assert.Equal("opti-recs/MustacheEditor", form[2].GetProperty("clientEditingClass").GetString());
        // The template's starting value comes from SetDefaultValues, called in
        // HomeController.NewBlock.
        Assert.StartsWith("{{#content}}", form[2].GetProperty("value").GetString());
    }

    [Fact]
    public async Task EditFormFailsWhenThePlatformRefusesTheToken()
    {
        var response = await Site(platform: new Platform(HttpStatusCode.Unauthorized)).CreateClient().GetAsync("/edit");
        // The HttpRequestException from EnsureSuccessStatusCode goes unhandled, so the host
        // answers 500, and the body carries the exception text naming the status.
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("401 (Unauthorized)", await response.Content.ReadAsStringAsync());
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public async Task PageCarriesTheBlockAndTheTrackingScriptUnlessDisabled(bool disableDefaultTracking)
    {
        // The setting is bound from the strings True or False, and the query gives the block its
        // delivery key and a count of 3.
        var page = await Site("DisableDefaultTracking", disableDefaultTracking.ToString()).CreateClient().GetStringAsync("/?delivery=front-key&count=3");

        // HeaderScripts writes scripts in the provider's array order, not the order of the Require
        // calls. So recommendations opens the head and tracking, when required, closes it.
        Assert.Contains("<head><script src=\"https://api.dev.localhost:5443/recommendations.js\"></script>", page);
        Assert.Equal(!disableDefaultTracking,
            page.Contains("<script src=\"https://api.dev.localhost:5443/tracking.js?client_id=site-client-id\"></script></head>"));
        // The block renders its key and count as data attributes, with the template inline, for
        // recommendations.js to fill.
        Assert.Contains("<div class=\"content-recommendations\" data-api-key=\"front-key\" data-count=\"3\">" +
            "<script type=\"text/template\">{{#content}}", page);
    }
}
