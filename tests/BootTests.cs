/*
 * Boots the game and checks the fresh profile values, the saved timer keys, the lobby and ad
 * objects, and the SDK start calls found in the log. It then checks that a non-fresh boot keeps
 * the saved profile, and that pause, resume and the spinner reach their targets.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
    [Fact]
    public void Boot_makes_the_profile_opens_the_lobby_and_starts_the_components()
    {
        Game.Boot();

        // A fresh boot clears PlayerPrefs first, so these are the starting values: 5000 coins,
        // level 1 and 10 crystals.
        Assert.IsType<PlayerMobile>(World.player);
        Assert.Equal(5000f, World.player.get_monets());
        Assert.Equal(1, World.player.get_level());
        Assert.Equal(10, World.player.get_crystals_count());
        Assert.True(PlayerPrefs.HasKey(Player.KEY_NEXT_BONUS_TIME) && PlayerPrefs.HasKey(Player.KEY_NEXT_WHEEL_TIME) && PlayerPrefs.HasKey(Player.KEY_NEXT_REWARDED_TIME));
        Assert.NotNull(World.priceManager);
        Assert.NotNull(GameObject.Find("lobby").GetComponent<ScreenLobby>());
        Assert.True(Game.Logged("[Audio] play intro"));
        Assert.NotNull(World.instance.GetComponent<TimerManager>());
        // Each object is looked up by its scene name, so renaming one of them fails this test.
        foreach (string name in new[] { "Chartboost", "OpenIAB", "OpenIABEventManager", "CustomAdDownloader", "GoogleAds", "GoogleAnalitics" })
            Assert.NotNull(GameObject.Find(name));
        foreach (string call in new[] { "[Vungle] init", "[AdColony] Configure", "[Supersonic] initInterstitial", "[AppLovin] InitializeSdk", "[Supersonic] start" })
            Assert.True(Game.Logged(call), call);
    }

    [Fact]
    public void A_second_start_keeps_the_saved_profile()
    {
        Game.Boot();
        World.player.update_monets(250);
        World.player.update_level();
        var bonusTime = World.player.get_next_bonus_time();

        // With fresh false, PlayerPrefs is not cleared, so the profile is read back from what the
        // first boot saved: 5000 + 250 = 5250 coins, and level 1 + 1 = 2.
        Game.Boot(fresh: false);

        Assert.Equal(5250f, World.player.get_monets());
        Assert.Equal(2, World.player.get_level());
        Assert.Equal(bonusTime, World.player.get_next_bonus_time());
    }

    [Fact]
    public void Pause_and_resume_reach_Supersonic_and_the_spinner_switches()
    {
        Game.Boot();

        Game.Input("pause");
        Game.Input("resume");
        World.ShowSpinner();
        // The check happens before HideSpinner, because the object is expected to be gone
        // afterwards.
        bool shown = GameObject.Find("Spinner") != null;
        World.HideSpinner();

        Assert.True(Game.Logged("[Supersonic] onPause"));
        Assert.True(Game.Logged("[Supersonic] onResume"));
        Assert.True(shown);
        Assert.Null(GameObject.Find("Spinner"));
    }
}
