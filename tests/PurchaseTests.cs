/*
 * Checks purchase and tracking. A reported coins-pack purchase adds its coins, counts the buy and
 * logs a MAT revenue event. Boot and a level-up log the MAT init, session, login and level events.
 */
using OnePF;
using Xunit;

public class PurchaseTests
{
    [Fact]
    public void A_reported_purchase_gives_the_pack_counts_it_and_tracks_its_price()
    {
        Game.Boot();
        int buys = World.player.buy_times();

        OpenIABEventManager.ReportPurchaseForTest(new Purchase { Sku = "coins_pack_2" });

        // coins_pack_2 adds 60000 to the 5000 starting coins.
        Assert.Equal(5000f + 60000f, World.player.get_monets());
        Assert.Equal(buys + 1, World.player.buy_times());
        Assert.True(Game.Logged("[MAT] SetPayingUser True"));
        Assert.True(Game.Logged("[MAT] MeasureActionWithEventItems purchase items [coins_pack_2 x1 at 4.99 = 4.99] revenue 4.99 USD"));
    }

    [Fact]
    public void Tracking_starts_with_the_session_and_login_and_measures_each_level_up()
    {
        Game.Boot();
        // The init line must carry both IDs read from GameConfData, so the test follows whatever
        // that config holds.
        Assert.True(Game.Logged("[MAT] Init " + GameConfData.Instance.m_MATadvertiserId + " " + GameConfData.Instance.m_MATconversionKey));
        Assert.True(Game.Logged("[MAT] MeasureSession"));
        Assert.True(Game.Logged("[MAT] MeasureAction login"));

        World.player.update_level();

        Assert.True(Game.Logged("[MAT] SetEventLevel 2"));
        Assert.True(Game.Logged("[MAT] MeasureAction level_achieved"));
    }
}
