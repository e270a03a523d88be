/*
 * Checks the rewarded-video bonus from the lobby. A finished view pays coins, shows the bonus
 * window, plays its sound and raises the view count, which starts at 1. After the tenth paid view
 * the button stays off until the next rewarded time about a day ahead, and a new day resets the
 * count. The tests reach private static state of RewordedVideoManeger through Game.Static and
 * Game.SetStatic to control which ad networks are listed and what their rates are.
 */
using System;
using System.Collections.Generic;
using OnePF;
using UnityEngine;
using Xunit;

public class RewardedTests
{
    /// <summary>
    /// The button counts as on only when the active object exists and the inactive one doesn't.
    /// </summary>
    static bool ButtonOn()
    {
        return GameObject.Find("rewardedActive") != null && GameObject.Find("rewardedNotActive") == null;
    }

    [Fact]
    public void A_finished_video_pays_the_bonus_with_its_window_and_sound()
    {
        Game.Boot();
        Assert.True(ButtonOn());

        Game.Input("lobby on_rewarded_button");

        // The balance rises by one museum_bonus over 5000, and the view count goes from 1 to 2.
        Assert.Equal(5000f + GameData.museum_bonus(), World.player.get_monets());
        Assert.Equal("+500", GameObject.Find("wnd_bonus_by_timer").GetComponent<Window_BonusByTimer>().label_coins.text);
        Assert.True(Game.Logged("[Audio] play sfx_alchemy_game_over"));
        Assert.Equal(2, World.player.get_rewoarded_count());
    }

    [Fact]
    public void The_tenth_view_turns_the_button_off_until_the_rewarded_timer_expires()
    {
        Game.Boot();
        // There are eleven taps but only ten pay, because after the tenth view the button is off.
        for (int tap = 0; tap < 11; tap++) Game.Input("lobby on_rewarded_button");

        Assert.Equal(5000f + 10 * GameData.museum_bonus(), World.player.get_monets());
        Assert.False(ButtonOn());
        // The next rewarded time is set roughly 24 hours ahead of the tenth view.
        Assert.InRange(World.player.get_next_reworded_time() - DateTime.Now, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));

        // A Chartboost video cached during the wait leaves the button off too.
        Game.Static<List<AdsRate.Advertisers>>(typeof(RewordedVideoManeger), "remainingAdvertisers").Remove(AdsRate.Advertisers.Chartboost);
        Game.Input("lobby on_button_play");
        Game.Input("key Escape");
        Assert.True(Game.Logged("ChartBoost onCacheRewardedVideo"));
        Assert.False(ButtonOn());

        // Resetting the timer and letting the scene settle turns the button back on, with the
        // count back at 1.
        World.player.init_reworded_time();
        Scene.Settle();

        Assert.True(ButtonOn());
        Assert.Equal(1, World.player.get_rewoarded_count());
    }

    [Fact]
    public void A_new_day_resets_the_count_and_counts_the_days_skipped_past_the_limit()
    {
        Game.Boot();
        Game.Input("lobby on_button_play");
        // Sets a count of 11 and a next rewarded time 2.5 days in the past. Returning to the lobby
        // with Escape is expected to record 3 days and reset the count to 1.
        PlayerPrefs.SetInt(Player.KEY_REWOARDED_COUNT, 11);
        PlayerPrefs.SetString(Player.KEY_NEXT_REWARDED_TIME, DateTime.Now.AddDays(-2.5).ToBinary().ToString());

        Game.Input("key Escape");

        Assert.Equal(3, World.player.get_days_not_use_all_rewarded());
        Assert.Equal(1, World.player.get_rewoarded_count());
    }

    [Fact]
    public void A_picked_network_with_nothing_ready_falls_through_to_the_next()
    {
        Game.Boot();
        // Chartboost is removed from the remaining list while its rate is 100. So Chartboost is
        // picked but has nothing ready, and AppLovin shows instead. The rate is cleared in the
        // finally block so later tests are unaffected.
        var listed = Game.Static<List<AdsRate.Advertisers>>(typeof(RewordedVideoManeger), "remainingAdvertisers");
        listed.Remove(AdsRate.Advertisers.Chartboost);
        Game.SetStatic(typeof(RewordedVideoManeger), "rewardedVideoAds", new JSON("{\"chartboost_rate\":100}"));
        try
        {
            Game.Input("lobby on_rewarded_button");
        }
        finally
        {
            Game.SetStatic(typeof(RewordedVideoManeger), "rewardedVideoAds", new JSON("{}"));
        }

        Assert.False(Game.Logged("[Chartboost] show rewarded video"));
        Assert.True(Game.Logged("[AppLovin] ShowRewardedInterstitial"));
        Assert.Equal(5000f + GameData.museum_bonus(), World.player.get_monets());
    }
}
