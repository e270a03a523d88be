// Stand-in for the promo server the game asks for its list of other apps. It listens on
// 127.0.0.1; the proxy setting sends the game's requests for the promo hosts to it, whatever
// host they name. It serves promos.json and the images under img/ from its folder, and answers
// the show-count POST; it computes nothing of the game.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

public static class PromoServer
{
    /// <summary>Each show-count POST received, as "showCount platform package".</summary>
    public static readonly List<string> ShowCounts = new List<string>();

    public static WebApplication Start(string folder, string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        WebApplication app = builder.Build();
        app.MapGet("/ads2.json", () => Results.File(Path.Combine(folder, "promos.json"), "application/json"));
        app.MapGet("/img/{name}", (string name) => Results.File(Path.Combine(folder, "img", Path.GetFileName(name)), "image/png"));
        app.MapPost("/ads/shown.json", (HttpRequest request) =>
        {
            IFormCollection form = request.Form;
            string shown = form["showCount"] + " " + form["platform"] + " " + form["package"];
            lock (ShowCounts) ShowCounts.Add(shown);
            Console.WriteLine("[PromoServer] show count " + shown);
            return Results.Json(new { ok = true });
        });
        app.Urls.Add(url);
        app.StartAsync().Wait();
        return app;
    }

    public static void Main(string[] args)
    {
        string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8765";
        Start(AppContext.BaseDirectory, url).WaitForShutdown();
    }
}
