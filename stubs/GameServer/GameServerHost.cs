// Stand-in for the game's backend server: a Kestrel listener on 127.0.0.1 that answers the game's
// backend commands (HTTP 200 with the JSON envelope) and serves the chat WebSocket at /chat.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class GameServerHost
    {
        private static WebApplication _app;

        /// <summary>The running server's state: every account, session and report.</summary>
        public static AccountStore Accounts { get; private set; }

        public static Backend Backend { get; private set; }

        public static string BaseUrl { get; private set; }

        /// <summary>
        /// Starts a fresh server (new, empty accounts) on 127.0.0.1; port 0 picks a free port.
        /// Returns the base url, e.g. http://127.0.0.1:5080.
        /// </summary>
        public static async Task<string> StartAsync(int port = 0, string cataloguePath = null)
        {
            await StopAsync();
            Accounts = new AccountStore();
            ChatHub.Reset();
            Backend = new Backend(Accounts, new Catalogue(cataloguePath ?? Catalogue.DefaultPath));

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseKestrel(options => options.Listen(IPAddress.Loopback, port));
            builder.WebHost.UseShutdownTimeout(TimeSpan.FromMilliseconds(200));
            var app = builder.Build();
            app.UseWebSockets();
            app.Map("/chat", chat => chat.Run(async context =>
            {
                if (!context.WebSockets.IsWebSocketRequest)
                {
                    context.Response.StatusCode = StatusCodes.Status400BadRequest;
                    return;
                }
                using (var socket = await context.WebSockets.AcceptWebSocketAsync())
                {
                    await ChatHub.Handle(socket);
                }
            }));
            app.Run(HandleAsync);
            await app.StartAsync();
            _app = app;
            var address = app.Services.GetService(typeof(Microsoft.AspNetCore.Hosting.Server.IServer)) is Microsoft.AspNetCore.Hosting.Server.IServer server
                ? server.Features.Get<IServerAddressesFeature>().Addresses.First()
                : "http://127.0.0.1:" + port;
            BaseUrl = address.Replace("localhost", "127.0.0.1").TrimEnd('/');
            return BaseUrl;
        }

        public static async Task StopAsync()
        {
            var app = _app;
            _app = null;
            if (app != null)
            {
                await app.StopAsync();
                await app.DisposeAsync();
            }
        }

        private static async Task HandleAsync(HttpContext context)
        {
            // The two pack purchases arrive with a doubled slash ("//purchase/grenadePack").
            var command = Regex.Replace(context.Request.Path.Value ?? string.Empty, "/+", "/").Trim('/');
            string text;
            using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
            {
                text = await reader.ReadToEndAsync();
            }

            Reply reply;
            JObject body = null;
            try
            {
                // No body, or the two characters "", means no data.
                var token = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
                body = token as JObject;
                reply = Backend.Handle(command, context.Request.Cookies["SID"], body);
            }
            catch (JsonException e)
            {
                reply = new Reply { responseCode = 500, success = false, errorMessage = "Bad request body: " + e.Message };
            }

            if (reply.SetCookie != null)
            {
                context.Response.Headers["Set-Cookie"] = reply.SetCookie;
            }
            context.Response.StatusCode = StatusCodes.Status200OK;
            context.Response.ContentType = "application/json";
            await context.Response.WriteAsync(JsonConvert.SerializeObject(reply), Encoding.UTF8);
        }
    }
}
