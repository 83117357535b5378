// Stand-in for the insurer's REST server: serves the app's GET/POST api/{Service}/{Action} calls and uploaded files,
// each answer computed from seed.json and what clients sent since (kept in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var app = ApiServerHost.Build(args);
            if (!args.Any(a => a.StartsWith("--urls", StringComparison.OrdinalIgnoreCase)))
                app.Urls.Add("http://127.0.0.1:5080");
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("ApiServer listening on " + string.Join(", ", app.Urls) + " (API base: <url>/api/)"));
            app.Run();
        }
    }

    /// <summary>Builds the server; tests start it in-process on a free loopback port with StartAsync.</summary>
    public static class ApiServerHost
    {
        // Dates go out without a zone offset, as the app's models read them.
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { DateTimeZoneHandling = DateTimeZoneHandling.Unspecified };

        /// <summary>The server last started by StartAsync (its state can be read by tests).</summary>
        public static WebApplication Current { get; private set; }
        public static ServerState CurrentState { get; private set; }

        public static WebApplication Build(string[] args, string seedPath = null)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });
            builder.Logging.ClearProviders();
            builder.Logging.AddSimpleConsole(o => o.SingleLine = true);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            // --seed <file> picks another seed file.
            var state = ServerState.Load(seedPath ?? builder.Configuration["seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json"));
            builder.Services.AddSingleton(state);
            var app = builder.Build();
            Map(app, state);
            return app;
        }

        /// <summary>Starts on http://127.0.0.1:{port} (0 = a free port) and returns the app's API base, ".../api/".
        /// The server is kept in Current/CurrentState; StopAsync stops it.</summary>
        public static async Task<string> StartAsync(int port = 0, string seedPath = null)
        {
            var server = await StartServerAsync(port, seedPath);
            Current = server.App;
            CurrentState = server.State;
            return server.BaseUrl;
        }

        /// <summary>Starts a server of its own (several may run at once, each with its own state).</summary>
        public static async Task<RunningServer> StartServerAsync(int port = 0, string seedPath = null)
        {
            var app = Build(new string[0], seedPath);
            app.Urls.Clear();
            app.Urls.Add("http://127.0.0.1:" + port);
            await app.StartAsync();
            var address = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return new RunningServer(app, app.Services.GetRequiredService<ServerState>(), address.TrimEnd('/') + "/api/");
        }

        public static async Task StopAsync()
        {
            if (Current == null) return;
            await Current.StopAsync();
            await Current.DisposeAsync();
            Current = null;
            CurrentState = null;
        }

        static void Map(WebApplication app, ServerState state)
        {
            var routes = new Dictionary<string, Func<Req, object>>(StringComparer.OrdinalIgnoreCase);
            UserEndpoints.Register(routes, state);
            AgenEndpoints.Register(routes, state);
            OtherEndpoints.Register(routes, state);

            app.MapMethods("/api/{service}/{action}", new[] { "GET", "POST" }, async (HttpContext ctx, string service, string action) =>
            {
                // The server's own culture, not the phone's (in a test both share one process, where the device sets id-ID).
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
                if (!routes.TryGetValue(service + "/" + action, out var handler))
                {
                    ctx.Response.StatusCode = 404;
                    await ctx.Response.WriteAsync("unknown action " + service + "/" + action);
                    return;
                }
                var req = await Req.ReadAsync(ctx, service, action);
                object result;
                string json = null;
                try
                {
                    lock (state.Lock)
                    {
                        result = handler(req);
                        if (!(result is string))
                            json = JsonConvert.SerializeObject(result, JsonSettings);
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("[error] " + service + "/" + action + ": " + ex);
                    ctx.Response.StatusCode = 500;
                    return;
                }
                // Nothing to give (e.g. a letter not issued yet): not found, which the app reads as null.
                if (result == null)
                {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                // The app reads a typeof(string) reply as the raw body, so strings go out as plain text.
                if (result is string text)
                {
                    ctx.Response.ContentType = "text/plain; charset=utf-8";
                    await ctx.Response.WriteAsync(text);
                    return;
                }
                ctx.Response.ContentType = "application/json; charset=utf-8";
                await ctx.Response.WriteAsync(json);
            });

            // Uploaded files and generated images: /uploads/... and /uploads/....thumb, /media/...
            app.MapGet("/{**path}", async (HttpContext ctx, string path) =>
            {
                var file = state.GetFile(path ?? "");
                if (file == null)
                {
                    ctx.Response.StatusCode = 404;
                    return;
                }
                ctx.Response.ContentType = file.Value.ContentType;
                await ctx.Response.Body.WriteAsync(file.Value.Data);
            });
        }
    }

    /// <summary>A server started in-process: its API base (".../api/"), its state, and how to stop it.</summary>
    public sealed class RunningServer : IAsyncDisposable
    {
        public readonly WebApplication App;
        public readonly ServerState State;
        public readonly string BaseUrl;

        public RunningServer(WebApplication app, ServerState state, string baseUrl)
        {
            App = app;
            State = state;
            BaseUrl = baseUrl;
        }

        public async ValueTask DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }
    }

    /// <summary>One request: query, form or JSON body values (case-insensitive keys) and uploaded file parts.</summary>
    public sealed class Req
    {
        public string Service;
        public string Action;
        /// <summary>scheme://host of this server, for absolute links in replies.</summary>
        public string Host;
        public readonly Dictionary<string, string> P = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public JToken Body;
        public readonly List<(string Name, string FileName, byte[] Data)> Files = new List<(string, string, byte[])>();

        public string this[string key] => P.TryGetValue(key, out var v) ? v : null;

        public static async Task<Req> ReadAsync(HttpContext ctx, string service, string action)
        {
            var r = new Req { Service = service, Action = action, Host = ctx.Request.Scheme + "://" + ctx.Request.Host };
            foreach (var q in ctx.Request.Query)
                r.P[q.Key] = q.Value.ToString();
            foreach (var h in new[] { "Token", "IdStaterKit", "Attribute", "Tipe" })
                if (ctx.Request.Headers.TryGetValue(h, out var hv) && !r.P.ContainsKey(h))
                    r.P[h] = hv.ToString();
            if (ctx.Request.Method == "POST")
            {
                if (ctx.Request.HasFormContentType)
                {
                    var form = await ctx.Request.ReadFormAsync();
                    foreach (var f in form)
                        r.P[f.Key] = f.Value.ToString();
                    foreach (var file in form.Files)
                    {
                        using var ms = new MemoryStream();
                        await file.CopyToAsync(ms);
                        r.Files.Add((file.Name, file.FileName, ms.ToArray()));
                    }
                }
                else
                {
                    using var reader = new StreamReader(ctx.Request.Body);
                    var text = await reader.ReadToEndAsync();
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        try { r.Body = JToken.Parse(text); }
                        catch (JsonException) { r.Body = new JValue(text); }
                        if (r.Body is JObject o)
                            foreach (var p in o.Properties())
                                r.P[p.Name] = p.Value.Type == JTokenType.String ? (string)p.Value
                                    : p.Value.Type == JTokenType.Null ? null : p.Value.ToString(Formatting.None);
                    }
                }
            }
            return r;
        }
    }
}
