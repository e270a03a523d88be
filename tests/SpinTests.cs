/*
 * Enters the slots screen and spins directly to check that interstitials come every twenty spins
 * and that direct ads take over and stop auto-spin. It also covers when the spin button stays
 * locked and how AdsRate picks a network from a draw. Game.NextDraw seeds UnityEngine.Random so
 * the next Range(0, 100) returns the chosen value.
 */
using UnityEngine;
using Xunit;

public class SpinTests
{
    static UISlotController EnterSlots()
    {
        Game.Boot();
        Game.Input("lobby on_button_play");
        return UISlotController.instance;
    }

    [Fact]
    public void Every_20th_spin_shows_an_interstitial()
    {
        UISlotController slot = EnterSlots();
        // Spinning until the first AdMob interstitial aligns the count, so the next one should
        // come exactly twenty spins later.
        for (int spin = 0; spin < 20 && !Game.Logged("[AdMob] ShowInterstitial"); spin++) slot.Spin();
        Game.Log.Clear();

        // Nineteen spins show nothing, and the twentieth shows exactly one.
        for (int spin = 1; spin < 20; spin++) slot.Spin();
        Assert.False(Game.Logged("[AdMob] ShowInterstitial"));
        slot.Spin();
        Assert.Equal(1, Game.Count("[AdMob] ShowInterstitial"));
    }

    [Fact]
    public void Direct_ads_come_first_and_stop_auto_spin()
    {
        UISlotController slot = EnterSlots();
        for (int spin = 0; spin < 20 && !Game.Logged("[AdMob] ShowInterstitial"); spin++) slot.Spin();
        int stops = 0;
        System.Action stopped = () => stops++;
        UISlotController.OnStopEvent += stopped;
        // With direct ads active and auto-spin on, the ad due on the twentieth spin should come
        // from direct ads instead of AdMob.
        CustomAdsHandlar.active = true;
        UIAutoSpinButton.AutoMode = true;
        Game.Log.Clear();
        try
        {
            for (int spin = 0; spin < 20; spin++) slot.Spin();
        }
        finally
        {
            CustomAdsHandlar.active = false;
            UISlotController.OnStopEvent -= stopped;
        }

        // The ad should stop auto-spin once: the saved flag remembers auto-spin was on, AutoMode
        // is off, OnStopEvent fires once and no AdMob ad appears.
        Assert.True(SpinCounter.saveAutoMode);
        Assert.False(UIAutoSpinButton.AutoMode);
        Assert.Equal(1, stops);
        Assert.True(Game.Logged("[Unity] adInterstitial shown"));
        Assert.False(Game.Logged("[AdMob]"));
    }

    [Fact]
    public void The_spin_button_locks_on_a_spin_and_unlocks_on_the_stop()
    {
        UISlotController slot = EnterSlots();
        var collider = GameObject.Find("SpinButton").GetComponent<BoxCollider>();

        slot.Spin();
        Assert.False(collider.enabled);
        // While locked the background turns gray, but the label stays white.
        Assert.Equal(Color.gray, GameObject.Find("Background").GetComponent<UIWidget>().color);
        Assert.Equal(Color.white, GameObject.Find("Label").GetComponent<UILabel>().color);

        slot.Stop();
        Assert.True(collider.enabled);
        Assert.Equal(Color.white, GameObject.Find("Background").GetComponent<UIWidget>().color);
    }

    [Fact]
    public void The_lock_holds_while_free_spins_are_left_or_auto_spin_is_on()
    {
        UISlotController slot = EnterSlots();
        var collider = GameObject.Find("SpinButton").GetComponent<BoxCollider>();

        World.player.set_free_spins_count(3);
        slot.Spin();
        slot.Stop();
        // Free spins left keep the button locked after Stop, and setting them to 0 unlocks it at
        // once without another Stop.
        Assert.False(collider.enabled);
        World.player.set_free_spins_count(0);
        Assert.True(collider.enabled);

        UIAutoSpinButton.AutoMode = true;
        slot.Spin();
        slot.Stop();
        Assert.False(collider.enabled);
        UIAutoSpinButton.AutoMode = false;
        // Turning AutoMode off does not unlock the button on its own; the next Stop does.
        Assert.False(collider.enabled);
        slot.Stop();
        Assert.True(collider.enabled);
    }

    [Theory]
    [InlineData(29, AdsRate.Advertisers.Admob)]
    [InlineData(30, AdsRate.Advertisers.Applovin)]
    [InlineData(50, AdsRate.Advertisers.DirectAds)]
    public void A_draw_equal_to_a_running_total_goes_to_the_next_network_and_past_all_to_direct_ads(int draw, AdsRate.Advertisers expected)
    {
        // Rates 30 and 20 give running totals of 30 and 50. A draw of 29 is below 30, so AdMob is
        // picked; 30 equals the first total and moves on to AppLovin; 50 passes every total, so
        // the pick is DirectAds.
        Game.NextDraw(draw);
        Assert.Equal(expected, new AdsRate(30, 20, 0, 0, 0, 0, 0, 0, 0).GetRandomAdvertiser());
    }

    [Fact]
    public void Networks_are_tested_in_constructor_order()
    {
        // With 10 for each of eight networks the totals run 10, 20, 30, 40. A draw of 35 lands in
        // the fourth slot, which must be Unityads, so the test pins the constructor order.
        Game.NextDraw(35);
        Assert.Equal(AdsRate.Advertisers.Unityads, new AdsRate(10, 10, 10, 10, 10, 10, 10, 10, 0).GetRandomAdvertiser());
    }
}
