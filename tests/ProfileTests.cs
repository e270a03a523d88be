/*
 * Checks the player profile. Each setter writes to PlayerPrefs at once and raises its event; the
 * rewarded timer fires once and can be rearmed; lines and levels raise only on a real change. It
 * also checks that the first-purchase window lasts about 36 hours and how the countdown strings
 * read. Listeners are added to static events and removed in finally blocks, so they cannot leak
 * into later tests.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProfileTests
{
    [Fact]
    public void The_profile_is_saved_at_once_and_each_change_raised()
    {
        Game.Boot();
        var heard = new List<string>();
        // Each listener formats its arguments into a string, so heard records both the order the
        // events fire and the values they carry.
        Player.EventFloatFloat money = (o, n) => heard.Add("money " + o + ">" + n);
        Player.EventIntInt crystals = (o, n) => heard.Add("crystals " + o + ">" + n);
        Player.EventExtraMark marks = (m, c) => heard.Add(m + " " + c);
        Player.EventInt free = c => heard.Add("free " + c);
        Player.EventFloatFloat bet = (o, n) => heard.Add("bet " + o + ">" + n);
        Player.EventInt level = l => heard.Add("level " + l);
        Player.onPlayerMoneyChanged += money;
        Player.onCrystalsCountChanged += crystals;
        Player.onExtraMarksCountChanged += marks;
        Player.onFreeSpinCountChanged += free;
        Player.onPlayerBetChanged += bet;
        Player.onLevelUpdated += level;
        try
        {
            World.player.update_monets(100);
            World.player.update_crystals_count(-3);
            World.player.update_extra_scatter_count(2);
            World.player.set_free_spins_count(5);
            World.player.set_last_bet(20);
            World.player.update_level();
        }
        finally
        {
            Player.onPlayerMoneyChanged -= money;
            Player.onCrystalsCountChanged -= crystals;
            Player.onExtraMarksCountChanged -= marks;
            Player.onFreeSpinCountChanged -= free;
            Player.onPlayerBetChanged -= bet;
            Player.onLevelUpdated -= level;
        }

        // From the fresh profile: 5000 + 100 = 5100 coins, 10 - 3 = 7 crystals, a bet going from
        // 10 to 20 and a level going from 1 to 2. The extra-mark event carries a mark name and a
        // count rather than old and new values.
        Assert.Equal(new[] { "money 5000>5100", "crystals 10>7", "scatter 2", "free 5", "bet 10>20", "level 2" }, heard);
        // PlayerPrefs is read straight after the calls with no frame in between, so every change
        // must already be saved.
        Assert.Equal(5100f, PlayerPrefs.GetFloat(Player.KEY_MONETS));
        Assert.Equal(7, PlayerPrefs.GetInt(Player.KEY_CRYSTALS));
        Assert.Equal(2, PlayerPrefs.GetInt(Player.KEY_EXTRA_SCATTER_COUNT));
        Assert.Equal(5, PlayerPrefs.GetInt(Player.KEY_FREE_SPINS_COUNT));
        Assert.Equal(20f, PlayerPrefs.GetFloat(Player.KEY_LAST_BET));
        Assert.Equal(2, PlayerPrefs.GetInt(Player.KEY_LEVEL));
    }

    [Fact]
    public void A_due_timer_expires_once_and_TimerStart_rearms_it()
    {
        Game.Boot();
        var expired = new List<ETimer>();
        TimerManager.EventTimer listener = expired.Add;
        TimerManager.OnTimerExpire += listener;
        try
        {
            World.player.init_reworded_time();
            // The frames let the timer run; afterFirst being 1 shows it expired once and not on
            // every frame.
            for (int frame = 0; frame < 20; frame++) Runtime.Frame();
            int afterFirst = expired.Count;
            // After the reset the timer holds the player's new time and is enabled again, and it
            // does not fire during the next twenty frames.
            World.player.reset_next_reworded_time();
            for (int frame = 0; frame < 20; frame++) Runtime.Frame();

            Assert.Equal(1, afterFirst);
            Assert.Equal(new[] { ETimer.rewarded }, expired);
            Assert.Equal(World.player.get_next_reworded_time(), TimerManager.GetTimerInfo(ETimer.rewarded).time);
            Assert.True(TimerManager.GetTimerInfo(ETimer.rewarded).enabled);
        }
        finally
        {
            TimerManager.OnTimerExpire -= listener;
        }
    }

    [Fact]
    public void Lines_and_levels_raise_only_on_a_change_and_defaults_follow_the_code()
    {
        Game.Boot();
        var lines = new List<int>();
        Player.EventInt listener = lines.Add;
        Player.onLinesCountUpdated += listener;
        try
        {
            // The fresh profile defaults to 5 lines. Storing LEVEL_5 as the level changes the
            // default to 10 without any setter call.
            Assert.Equal(5, World.player.get_last_bet_lines());
            PlayerPrefs.SetInt(Player.KEY_LEVEL, Player.LEVEL_5);
            Assert.Equal(10, World.player.get_last_bet_lines());
            World.player.set_last_bet_lines(10);
            // Setting 10 when the value is already 10 raises nothing, so the listener hears only
            // 7.
            World.player.set_last_bet_lines(7);
            Assert.Equal(new[] { 7 }, lines);
        }
        finally
        {
            Player.onLinesCountUpdated -= listener;
        }

        // Both totals start at 1, not 0, so adding 50 gives 51.
        Assert.Equal(1f, World.player.get_total_bets());
        World.player.update_total_bets(50);
        Assert.Equal(51f, World.player.get_total_bets());
        Assert.Equal(1f, World.player.get_total_wins());

        var levels = new List<int>();
        Player.EventInt levelListener = levels.Add;
        Player.onLevelUpdated += levelListener;
        // init reads a stored level of 0 as 1, and onLevelUpdated reports that 1.
        PlayerPrefs.SetInt(Player.KEY_LEVEL, 0);
        World.player.init(null);
        Player.onLevelUpdated -= levelListener;
        Assert.Equal(1, World.player.get_level());
        Assert.Equal(new[] { 1 }, levels);
    }

    [Fact]
    public void The_first_purchase_window_opens_once_for_36_hours_and_reset_expires_it()
    {
        Game.Boot();
        // With the key deleted, reset_first_pay_timer does not create it.
        PlayerPrefs.DeleteKey(Player.KEY_FIRST_PAY_TIMER_EXPIRE);
        World.player.reset_first_pay_timer();
        Assert.False(PlayerPrefs.HasKey(Player.KEY_FIRST_PAY_TIMER_EXPIRE));

        // The first read opens the window about 36 hours ahead. The second read returns the same
        // time, so the end is stored and not recomputed.
        DateTime window = World.player.get_first_pay_timer();
        Assert.InRange(window - DateTime.Now, TimeSpan.FromHours(35.9), TimeSpan.FromHours(36));
        Assert.Equal(window, World.player.get_first_pay_timer());

        // Once the key exists, reset moves the end of the window into the past.
        World.player.reset_first_pay_timer();
        Assert.True(World.player.get_first_pay_timer() < DateTime.Now);
    }

    [Fact]
    public void The_countdown_reads_hours_minutes_seconds_with_days_dropped()
    {
        Game.Boot();

        // The last seconds digit is left free because a few seconds can pass after Boot. The
        // 36-hour first-purchase window is one day plus 11:59:5x, and the day is not shown.
        Assert.Matches(@"^2:59:5\d$", TimerManager.GetTimerString(ETimer.bonus));
        Assert.Matches(@"^11:59:5\d$", TimerManager.GetTimerString(ETimer.first_purchase));
        // A timer with no time left reads 0:00:00, while invalid reads as an empty string.
        Assert.Equal("0:00:00", TimerManager.GetTimerString(ETimer.rewarded));
        Assert.Equal(string.Empty, TimerManager.GetTimerString(ETimer.invalid));
    }
}
