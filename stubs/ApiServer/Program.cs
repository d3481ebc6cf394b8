// Stands in for the app's web API server (radiotv-api.example): the /RadioTv/v2 calls of ApiService, the privacy page,
// short test streams and an IPTV playlist, all computed from stations.json. Binds to 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

var builder = WebApplication.CreateBuilder(args);
var port = BindingAddress.Parse((builder.Configuration["urls"] ?? "http://127.0.0.1:5080").Split(';')[0]).Port;
builder.WebHost.UseUrls("http://127.0.0.1:" + port);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

var nodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };
var data = JsonNode.Parse(File.ReadAllText(builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "stations.json")),
    nodeOptions, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
var stations = data["RadioTvs"].AsArray().Select(s => s.AsObject()).ToList();
var sources = stations.SelectMany(s => s["Urls"].AsArray()).Select(u => (string)u["Source"]).ToList();
var users = new List<JsonNode>();
var reports = new List<JsonNode>();
var gate = new SemaphoreSlim(1);
// Silent MPEG-1 layer III frames (128 kbit/s, 44.1 kHz) and MPEG-TS null packets.
var mp3 = Enumerable.Range(0, 10 * 417).Select(i => (byte)((i % 417) switch { 0 => 0xFF, 1 => 0xFB, 2 => 0x90, 3 => 0x64, _ => 0 })).ToArray();
var ts = Enumerable.Range(0, 40 * 188).Select(i => (byte)((i % 188) switch { 0 => 0x47, 1 => 0x1F, 3 => 0x10, _ => 0xFF })).ToArray();

// A test takes the API out of reach (each call's connection is dropped) or makes its answers late.
var apiDown = false;
var apiDelay = 0;
app.Use(async (ctx, next) =>
{
    if (ctx.Request.Path.StartsWithSegments("/RadioTv"))
    {
        if (apiDown)
        {
            ctx.Abort();
            return;
        }
        await Task.Delay(apiDelay);
    }
    await next();
});

// One request at a time (the data is shared); any failure or empty error answer becomes the envelope.
app.Use(async (ctx, next) =>
{
    string message = "Unknown request " + ctx.Request.Method + " " + ctx.Request.Path;
    await gate.WaitAsync();
    try
    {
        await next();
    }
    catch (Exception e) when (!ctx.Response.HasStarted)
    {
        ctx.Response.StatusCode = 400;
        message = e.Message;
    }
    finally
    {
        gate.Release();
    }
    if (ctx.Response.StatusCode >= 400 && !ctx.Response.HasStarted)
        await Reply(null, false, message, ctx.Response.StatusCode).ExecuteAsync(ctx);
});

var api = app.MapGroup("/RadioTv/v2");

api.MapPut("/InitAppUser", async (HttpRequest req) =>
{
    var user = await Body(req);
    if (user is not null and not JsonObject)
        throw new BadHttpRequestException("The body is not a User");
    if (user != null)
        users.Add(user);
    if (users.Count > 50)
        users.RemoveAt(0);
    var player = (string)user?["PlayerId"];
    return Reply(new JsonObject
    {
        ["Ad"] = data["Settings"]["Ad"].DeepClone(),
        ["DataBase"] = data["Settings"]["DataBase"].DeepClone(),
        ["IsPro"] = false,
        ["IsActive"] = !data["BlockedPlayerIds"].AsArray().Any(p => (string)p == player),
    });
});

api.MapPut("/UpdateRadioTvTracing", async (HttpRequest req) =>
{
    var rows = (await Body(req)).AsArray()
        .Select(r => (Id: Int(r, "Id"), Favorites: r["Favorites"]?.GetValue<int>() ?? 0, Tunings: r["Tunings"]?.GetValue<int>() ?? 0)).ToList();
    foreach (var row in rows)
    {
        var s = stations.FirstOrDefault(x => (int)x["Id"] == row.Id);
        if (s == null)
            continue;
        s["Favorites"] = Math.Max(0, (int)s["Favorites"] + row.Favorites);
        s["Tunings"] = Math.Max(0, (int)s["Tunings"] + row.Tunings);
    }
    return Reply(null);
});

api.MapGet("/GetHomeData", (HttpRequest req) =>
{
    var all = OfType(req, "type_app").ToList();
    JsonObject Row(string name, IEnumerable<JsonObject> list) => new() { ["Name"] = name, ["RadioTvs"] = Out(req, list.Take(10)) };
    return Reply(new JsonObject
    {
        ["RadioTvs"] = Out(req, all),
        ["HomeDatas"] = new JsonArray(
            Row("Randoms", all.OrderBy(_ => Random.Shared.Next()).Take(3)),
            Row("Last", all.OrderByDescending(s => (int)s["Id"])),
            Row("Populars", all.OrderByDescending(s => (int)s["Tunings"])),
            Row("Favorites", all.OrderByDescending(s => (int)s["Favorites"]))),
    });
});

api.MapGet("/GetCategoriesDB", (HttpRequest req) =>
{
    var all = OfType(req, "type").ToList();
    bool.TryParse(req.Query["withRadioTv"].ToString(), out var withRadioTv);
    var categories = data["Categories"].AsArray().Where(c => all.Any(s => (int)s["CategoryId"] == (int)c["CategoryId"])).Select(c =>
    {
        var copy = c.DeepClone();
        copy["RadioTvs"] = new JsonArray();
        return copy;
    });
    return Reply(new JsonObject { ["Categories"] = new JsonArray(categories.ToArray()), ["RadioTvs"] = withRadioTv ? Out(req, all) : null });
});

api.MapGet("/GetRadioTvsCategory", (HttpRequest req) =>
{
    if (!int.TryParse(req.Query["categoryId"], out var id))
        throw new BadHttpRequestException("Bad categoryId");
    return Reply(Out(req, OfType(req, "type").Where(s => (int)s["CategoryId"] == id)));
});

api.MapGet("/SearchRadiosDB", (HttpRequest req) =>
{
    var text = req.Query["search"].ToString().Trim();
    return Reply(Out(req, OfType(req, "type_app").Where(s => ((string)s["Name"]).Contains(text, StringComparison.OrdinalIgnoreCase))));
});

api.MapPost("/InsertReport", async (HttpRequest req) =>
{
    var report = (await Body(req)).AsObject();
    var known = stations.Any(s => (int)s["Id"] == Int(report, "RadioTvId"));
    if (known)
        reports.Add(report);
    return Reply(new JsonObject { ["Status"] = known });
});

app.MapGet("/debug/users", () => Results.Text(Json(new JsonArray(users.Select(u => u.DeepClone()).ToArray())), "application/json"));
// A test sets the version the server names as the app's current one, as a release on the store would.
app.MapPut("/debug/version/{version:int}", (int version) =>
{
    data["Settings"]["DataBase"]["Version"] = version;
    return Reply(null);
});
app.MapPut("/debug/down/{down:bool}", (bool down) =>
{
    apiDown = down;
    return Reply(null);
});
app.MapPut("/debug/delay/{milliseconds:int}", (int milliseconds) =>
{
    apiDelay = milliseconds;
    return Reply(null);
});
app.MapGet("/debug/reports", () => Results.Text(Json(new JsonArray(reports.Select(r => r.DeepClone()).ToArray())), "application/json"));

app.MapGet("/Home/Privacy", (HttpRequest req) => Results.Content(
    $"<!DOCTYPE html><html lang=\"{WebUtility.HtmlEncode(req.Query["language"].ToString())}\"><body><h1>Privacy policy</h1>" +
    "<p>This test server keeps what the app sends in memory only.</p><a id=\"accept\" href=\"/Home/privacy-policy-accepted\">Accept</a></body></html>", "text/html"));
app.MapGet("/Home/privacy-policy-accepted", () => Results.Content("<!DOCTYPE html><html><body><p>Privacy policy accepted.</p></body></html>", "text/html"));

app.MapGet("/streams/{name}", (string name) =>
{
    // An HLS segment "tvN-i.ts" belongs to the playlist "tvN.m3u8".
    var dash = name.LastIndexOf('-');
    var owner = name.EndsWith(".ts") && dash > 0 ? name[..dash] + ".m3u8" : name;
    if (!sources.Contains("/streams/" + owner) || data["BrokenStreams"].AsArray().Any(b => (string)b == owner))
        return Reply(null, false, "No stream " + name, 404);
    if (name.EndsWith(".m3u8"))
        return Results.Text("#EXTM3U\n#EXT-X-VERSION:3\n#EXT-X-TARGETDURATION:4\n#EXT-X-MEDIA-SEQUENCE:0\n" +
            string.Concat(Enumerable.Range(0, 3).Select(i => $"#EXTINF:4.0,\n{name[..^5]}-{i}.ts\n")), "application/vnd.apple.mpegurl");
    return name.EndsWith(".ts") ? Results.Bytes(ts, "video/mp2t") : Results.Bytes(mp3, "audio/mpeg");
});

app.MapGet("/iptv/{name}.m3u", (HttpRequest req) => Results.Text("#EXTM3U\n" + string.Concat(
    Out(req, stations.Where(s => (string)s["Type"] == "tv")).Select(s =>
        $"#EXTINF:-1 tvg-id=\"{s["Channel"]}\" tvg-logo=\"{s["Picture"]}\" group-title=\"" +
        data["Categories"].AsArray().FirstOrDefault(c => (int)c["CategoryId"] == (int)s["CategoryId"])?["en"] +
        $"\",{s["Name"]}\n{s["Urls"][0]["Source"]}\n")), "audio/x-mpegurl"));

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("ApiServer listening on " + string.Join(" ", app.Urls)));
app.Run();

static IResult Reply(JsonNode result, bool ok = true, string message = "", int status = 200) =>
    Results.Text(Json(new JsonObject { ["IsSucces"] = ok, ["Message"] = message, ["Result"] = result }), "application/json", null, status);

static string Json(JsonNode node) => node.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

static int Int(JsonNode node, string key) => node?[key]?.GetValue<int>() ?? throw new BadHttpRequestException("Missing " + key);

static async Task<JsonNode> Body(HttpRequest req)
{
    try
    {
        return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync(), new JsonNodeOptions { PropertyNameCaseInsensitive = true });
    }
    catch (JsonException e)
    {
        throw new BadHttpRequestException("Bad body: " + e.Message);
    }
}

// The stations of the asked type ("radio", "tv" or "radiotv" for both) and database.
IEnumerable<JsonObject> OfType(HttpRequest req, string key)
{
    string type = req.Query[key].ToString().ToLowerInvariant(), db = req.Query["database_name"];
    if (type != "radio" && type != "tv" && type != "radiotv")
        throw new BadHttpRequestException($"Unknown {key} '{type}'");
    return stations.Where(s => (type == "radiotv" || (string)s["Type"] == type) && (string.IsNullOrEmpty(db) || (string)s["DataBase"] == db));
}

// Copies of the stations with their relative stream URLs made absolute on this request's own scheme and host.
JsonArray Out(HttpRequest req, IEnumerable<JsonObject> list) => new(list.Select(s =>
{
    var copy = s.DeepClone();
    foreach (var u in copy["Urls"].AsArray())
        if (((string)u["Source"]).StartsWith("/"))
            u["Source"] = req.Scheme + "://" + req.Host + (string)u["Source"];
    return copy;
}).ToArray());

