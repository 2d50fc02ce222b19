using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class SiteTests
{
    private static WebApplicationFactory<Program> Site(string key = null, string value = null) =>
        new WebApplicationFactory<Program>().WithWebHostBuilder(b =>
        {
            if (key != null) b.UseSetting("EPiServer:ContentPersonalization:" + key, value);
        });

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
}
