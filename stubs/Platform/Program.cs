// Stand-in for the content-personalization platform: its API and manager pages, with its data in data.json.
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "data.json")));
var deliveries = data["deliveries"].AsArray();

app.MapGet("/deliveries", (HttpRequest request) =>
    request.Headers.Authorization == $"Bearer {data["token"]}"
        ? Results.Json(deliveries.Select(d => new { name = (string)d["name"], api_key = (string)d["api_key"] }))
        : Results.Unauthorized());

app.MapGet("/deliveries/{key}/content", (string key, int count, HttpResponse response) =>
{
    response.Headers.AccessControlAllowOrigin = "*";
    var delivery = deliveries.FirstOrDefault(d => (string)d["api_key"] == key);
    return delivery == null ? Results.NotFound() : Results.Json(new { content = delivery["content"].AsArray().Take(count) });
});

app.MapGet("/recommendations.js", (HttpRequest request) => Results.Text(
    File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "node_modules/mustache/mustache.min.js")) + $$"""

    addEventListener("load", () => document.querySelectorAll(".content-recommendations").forEach(async block => {
        const response = await fetch(`https://{{request.Host}}/deliveries/${encodeURIComponent(block.dataset.apiKey)}/content?count=${block.dataset.count}`);
        if (response.ok) block.innerHTML = Mustache.render(block.querySelector("script").innerHTML, await response.json());
    }));
    """, "text/javascript"));

app.MapGet("/tracking.js", (string client_id, HttpRequest request) => Results.Text(
    $"fetch('https://{request.Host}/track?client_id={Uri.EscapeDataString(client_id)}&url=' + encodeURIComponent(location.href), {{ mode: 'no-cors' }});",
    "text/javascript"));

app.MapGet("/track", (string client_id, string url) => Console.WriteLine($"Tracked {url} for client {client_id}"));

app.MapGet("/{client}/{**segment}", (string client, string segment) =>
    Results.Text(System.Net.WebUtility.HtmlEncode($"Manager of {client}: {segment}"), "text/html"));

app.Run("https://localhost:5443");
