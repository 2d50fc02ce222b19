// Stand-in for the content-personalization platform: its API and manager pages, with its data in data.json.
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(app.Environment.ContentRootPath, "data.json")));
var deliveries = data["deliveries"].AsArray();

app.MapGet("/deliveries", (HttpRequest request) =>
    request.Headers.Authorization == $"Bearer {data["token"]}"
        ? Results.Json(deliveries.Select(d => new { name = (string)d["name"], api_key = (string)d["api_key"] }))
        : Results.Unauthorized());

app.Run("https://localhost:5443");
