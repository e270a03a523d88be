/*
 * Runs the game against a local HTTP server that serves promo data, and checks the promo flow from
 * start to finish. The promo list and its images are cached as files under
 * PromoController.FullPath, the preferences are stored in PlayerPrefs, and the lobby's promo
 * window pages through the items. Each test starts the server through Serve, which also sends all
 * HttpClient traffic through it as a proxy. Each test must call Stop in a finally block so that
 * later code can't reach the server. Game.Boot and Game.Input drive the scene, and
 * PromoServer.ShowCounts records every show-count post the client makes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

public class PromoTests
{
    /// <summary>
    /// This one address is both where the server listens and the default proxy, so every outgoing
    /// request, whatever host it names, is answered locally.
    /// </summary>
    const string ServerUrl = "http://127.0.0.1:18765";

    /// <summary>Starts the promo server stand-in on this machine and points the proxy at it.</summary>
    static WebApplication Serve(string folder)
    {
        WebApplication server = PromoServer.Start(folder, ServerUrl);
        HttpClient.DefaultProxy = new WebProxy(ServerUrl);
        return server;
    }

    static void Stop(WebApplication server)
    {
        // Moves the default proxy off the stopped server, so requests made after Stop no longer
        // reach it. The failed-request test boots again after this to exercise that path.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:9");
        server.StopAsync().Wait();
    }

    static string[] Cached()
    {
        // Returns bare file names filtered by PromoController.Extension, so any other files in the
        // cache folder are not counted.
        return Directory.GetFiles(PromoController.FullPath).Where(f => f.EndsWith(PromoController.Extension)).Select(Path.GetFileName).ToArray();
    }

    [Fact]
    public void The_promo_list_is_cached_and_the_window_shows_it_in_pages()
    {
        WebApplication server = Serve(AppContext.BaseDirectory);
        try
        {
            Game.Boot();
            Game.Input("lobby on_button_play");
            Game.Input("key Escape");

            // The served list has 14 promos, and each one is cached as its own file. The Bingo
            // entry's file holds its url followed by a flag.
            Assert.Equal(14, Cached().Length);
            Assert.Equal("market://details?id=com.example.bingo False", PlayerPrefs.GetString(Cached().Single(f => f.EndsWith("__Bingo.data"))));
            Assert.Equal(20, PlayerPrefs.GetInt(Player.AD_EVERY_SPIN));
            Assert.Contains("\"admob_rate\":40", PlayerPrefs.GetString(Player.STATIC_ADS));
            Assert.NotNull(GameObject.Find("button_promo"));
            Assert.NotNull(GameObject.Find("LabelPromoNew"));

            // Opening the promo window is expected to pause auto spin, and closing it to restore
            // it, so auto spin is switched on first to observe both.
            UIAutoSpinButton.AutoMode = true;
            Game.Input("lobby OpenPromo");
            Assert.False(UIAutoSpinButton.AutoMode);
            Assert.Equal(14, GameObject.Find("Grid").GetComponentsInChildren<PromoItem>().Length);
            // Opening the window posts a show count, and the first successful post after boot
            // carries 1.
            Assert.Equal("1 Android YOUR_ANDROID_BUNDLE_ID", PromoServer.ShowCounts.Last());
            Assert.Null(GameObject.Find("ButtonLeft"));

            // One RightPage reaches the last page: the right button goes and the left one appears.
            // Dragging the panel back to scroll 0 restores the first-page buttons.
            Game.Input("wnd_promo RightPage");
            Assert.NotNull(GameObject.Find("ButtonLeft"));
            Assert.Null(GameObject.Find("ButtonRight"));
            GameObject.Find("DraggablePanel").GetComponent<UIDraggablePanel>().scroll = 0f;
            Game.Input("DraggablePanel OnDrag");
            Assert.Null(GameObject.Find("ButtonLeft"));
            Assert.NotNull(GameObject.Find("ButtonRight"));

            Game.Input("PromoItem OnClick");
            Assert.True(Game.Logged("OpenURL market://details?id=com.example."));

            Game.Input("wnd_promo hide");
            Assert.True(UIAutoSpinButton.AutoMode);
            Assert.Null(GameObject.Find("wnd_promo"));
        }
        finally
        {
            UIAutoSpinButton.AutoMode = false;
            Stop(server);
        }
    }

    [Fact]
    public void A_name_that_would_leave_the_folder_or_a_failed_image_is_skipped_and_the_preferences_can_ask_for_an_interstitial()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(folder, "img"));
        File.Copy(Path.Combine(AppContext.BaseDirectory, "img", "blank.png"), Path.Combine(folder, "img", "blank.png"));
        // A format template whose doubled braces are literal and whose {0} is the promo name.
        string promo = "{{\"promo\":{{\"name\":\"{0}\",\"img\":\"http://otherapps.example/img/blank.png\",\"url\":\"market://x\",\"new\":false}}}}";
        // The entries get indexes 1, 2 and 3 in list order. The first name would climb out of the
        // cache folder and the third points at a missing image, so only 2__Kept.data may be
        // written. With interstitial_on_open and an adcolony_rate of 100, the boot is expected to
        // log an AdColony video.
        File.WriteAllText(Path.Combine(folder, "promos.json"),
            "{\"promos\":[" + string.Format(promo, "/../../escape") + "," + string.Format(promo, "Kept") + "," + string.Format(promo, "Lost").Replace("blank", "missing") + "],\"preferences\":{\"interstitial_on_open\":true,\"lobby_interstitial\":2,\"video_ads\":{\"adcolony_rate\":100}}}");
        WebApplication server = Serve(folder);
        try
        {
            Game.Boot();
        }
        finally
        {
            Stop(server);
        }

        Assert.Equal(new[] { "2__Kept.data" }, Cached());
        // Checks the resolved path too, in case the escaping name was written outside the cache
        // folder.
        Assert.False(File.Exists(Path.GetFullPath(PromoController.FullPath + "1__/../../escape.data")));
        Assert.NotNull(GameObject.Find("button_promo"));
        // The temporary caching object is expected to be gone once the downloads are handled.
        Assert.Null(GameObject.Find("Temp promo cacher"));
        Assert.True(Game.Logged("[AdColony] ShowVideoAd"));
    }

    [Fact]
    public void A_failed_request_keeps_the_cache_and_still_shows_the_button()
    {
        WebApplication server = Serve(AppContext.BaseDirectory);
        try
        {
            Game.Boot();
        }
        finally
        {
            Stop(server);
        }

        // This boot keeps the earlier state, and its request fails because Stop moved the proxy,
        // yet the 14 cached files and the promo button remain.
        Game.Boot(fresh: false);

        Assert.Equal(14, Cached().Length);
        Assert.NotNull(GameObject.Find("button_promo"));
    }

    [Fact]
    public void The_show_count_is_kept_and_added_to_until_a_post_succeeds()
    {
        // The first open happens before the server starts, so its post fails and the count of 1 is
        // kept. The next open posts 2 and succeeds, which resets the count, so the third open
        // posts 1.
        Game.Boot();
        Game.Input("lobby OpenPromo");
        Game.Input("wnd_promo hide");

        WebApplication server = Serve(AppContext.BaseDirectory);
        try
        {
            Game.Input("lobby OpenPromo");
            Game.Input("wnd_promo hide");
            Game.Input("lobby OpenPromo");
        }
        finally
        {
            Stop(server);
        }

        Assert.Equal(new[] { "2 Android YOUR_ANDROID_BUNDLE_ID", "1 Android YOUR_ANDROID_BUNDLE_ID" }, PromoServer.ShowCounts.TakeLast(2));
    }
}
