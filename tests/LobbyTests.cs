/*
 * Drives the lobby through host input lines and checks, through the log and scene lookups, which
 * entry ad the stored ad settings produce. It also covers what each lobby button opens, the
 * three-step back key and the intro music. The ad settings are written after Boot, because a fresh
 * Boot clears PlayerPrefs; leaving the slots screen then brings the lobby back with those settings
 * in place.
 */
using UnityEngine;
using Xunit;

public class LobbyTests
{
    /// <summary>Boots with these ad settings stored, then leaves the lobby and comes back.</summary>
    static void ReenterWith(string videoAds, string staticAds, int lobbyInterstitial)
    {
        Game.Boot();
        PlayerPrefs.SetString(Player.VIDEO_ADS, videoAds);
        PlayerPrefs.SetString(Player.STATIC_ADS, staticAds);
        PlayerPrefs.SetInt(Player.LOBBY_INTERSTITIAL, lobbyInterstitial);
        Game.Input("lobby on_button_play");
        // The log is cleared after entering the slots screen, so only what the Escape back to the
        // lobby writes is checked.
        Game.Log.Clear();
        Game.Input("key Escape");
    }

    [Fact]
    public void A_later_lobby_entry_shows_a_static_interstitial_from_the_stored_rates()
    {
        // Each config puts its whole rate on a single network, and type 1 takes the static config,
        // so Chartboost is the one expected.
        ReenterWith("{\"vungle_rate\":100}", "{\"chartboost_rate\":100}", 1);

        Assert.NotNull(GameObject.Find("lobby"));
        Assert.True(Game.Logged("[Chartboost] show interstitial"));
        Assert.False(Game.Logged("[Vungle] playAd"));
    }

    [Fact]
    public void Type_2_shows_a_video_ad_from_the_video_rates()
    {
        ReenterWith("{\"vungle_rate\":100}", "{\"chartboost_rate\":100}", 2);

        Assert.True(Game.Logged("[Vungle] playAd incentivized False"));
        Assert.False(Game.Logged("[Chartboost] show interstitial"));
    }

    [Fact]
    public void No_entry_ad_with_an_empty_video_config()
    {
        // With type 1 but an empty video config, no Chartboost interstitial is expected, even
        // though the static rates name it.
        ReenterWith("{}", "{\"chartboost_rate\":100}", 1);

        Assert.False(Game.Logged("[Chartboost] show interstitial"));
    }

    [Fact]
    public void The_first_entry_of_a_run_never_shows_an_ad()
    {
        // firstEnter is set back to true by reflection to act like a new run. The settings are
        // stored before a non-fresh Boot so they survive into it, yet the first lobby shown still
        // gets no ad.
        Game.SetStatic(typeof(ScreenLobby), "firstEnter", true);
        PlayerPrefs.SetString(Player.VIDEO_ADS, "{\"vungle_rate\":100}");
        PlayerPrefs.SetString(Player.STATIC_ADS, "{\"chartboost_rate\":100}");
        PlayerPrefs.SetInt(Player.LOBBY_INTERSTITIAL, 1);

        Game.Boot(fresh: false);

        Assert.False(Game.Logged("[Chartboost] show interstitial"));
    }

    [Fact]
    public void The_lobby_buttons_open_their_links_and_hand_over_the_ad_objects()
    {
        Game.Boot();

        Game.Input("lobby on_button_new");
        Game.Input("lobby on_castom_banner");
        Game.Input("lobby on_castom_inerstitial");

        // Each URL is compared with the static field on CustomAdsHandlar, so the test follows
        // whatever those fields hold.
        Assert.True(Game.Logged("OpenURL " + CustomAdsHandlar.playForRealUrl));
        Assert.True(Game.Logged("OpenURL " + CustomAdsHandlar.bannerUrl));
        Assert.True(Game.Logged("OpenURL " + CustomAdsHandlar.interstitialUrl));
        Assert.Same(GameObject.Find("lobby").GetComponent<ScreenLobby>().adBanner, CustomAdsHandlar.adBanner);
        Assert.Same(GameObject.Find("lobby").GetComponent<ScreenLobby>().adInterstitial, CustomAdsHandlar.adInterstitial);
    }

    [Fact]
    public void The_back_key_shows_the_banner_then_an_interstitial_then_schedules_the_notification_and_quits()
    {
        Game.Boot();

        // Each Escape moves one step and none skips ahead: first the banner, then the AppLovin
        // interstitial, then the notification and the quit flag.
        Game.Input("key Escape");
        Assert.NotNull(GameObject.Find("adBanner"));
        Assert.False(Game.Logged("[AppLovin] ShowInterstitial"));

        Game.Input("key Escape");
        Assert.True(Game.Logged("[AppLovin] ShowInterstitial"));
        Assert.False(Runtime.quit);

        Game.Input("key Escape");
        Assert.True(Game.Logged("LocalNotification.SetNotification"));
        Assert.True(Runtime.quit);
    }

    [Fact]
    public void The_lobby_plays_its_music_only_while_music_is_enabled()
    {
        Game.Boot();
        Assert.True(Game.Logged("[Audio] play intro at volume 1"));

        // enable_music is static and tests run one at a time, so it is restored in finally to keep
        // later tests from starting with music off.
        SoundManager.enable_music = false;
        try
        {
            Game.Input("lobby on_button_play");
            Game.Log.Clear();
            Game.Input("key Escape");
        }
        finally
        {
            SoundManager.enable_music = true;
        }
        Assert.NotNull(GameObject.Find("lobby"));
        // The log was cleared before the return to the lobby, so this shows the intro did not play
        // on that entry.
        Assert.False(Game.Logged("[Audio] play intro"));
    }
}
