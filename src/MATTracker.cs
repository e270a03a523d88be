/*
 * Reports game events through MATBinding: on Start it configures the binding from GameConfData,
 * measures a session and a "login" action, then subscribes to Player's level and purchase events,
 * which OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

public class MATTracker : MonoBehaviour
{
    public static MATTracker instance;

    private void Start()
    {
      MATBinding.Init(GameConfData.Instance.m_MATadvertiserId, GameConfData.Instance.m_MATconversionKey);
        MATBinding.SetPackageName(GameConfData.Instance.m_BundleAndroid);
        MATBinding.SetDebugMode(false);
        MATBinding.SetDelegate(false);
        MATBinding.SetSiteId(GameConfData.Instance.m_MatIdAndroid);
        MATBinding.MeasureSession();      

        MATBinding.MeasureAction("login");

        // Player's events are reached through the type, so they outlive this component; OnDestroy
        // removes these same handlers.
        Player.onLevelUpdated += TrackLevel;
        Player.onPurchase +=    TrackPurchase;
        
    }

    public void TrackPurchase(string itemName)
    {
        MATItem item = new MATItem();
        item.name = itemName;
        item.quantity = 1;
        // The price is looked up by the SKU passed in, and with quantity 1 the revenue equals this
        // unit price.
        item.unitPrice = World.priceManager.GetCostBySku(itemName);
        item.revenue = item.unitPrice;

        MATBinding.SetPayingUser(true);
        MATBinding.MeasureActionWithEventItems("purchase", new MATItem[] { item }, 1, String.Empty, item.revenue, "USD", 0, null, null);

    }

    public void TrackLevel(int level)
    {
        MATBinding.SetEventLevel(level);
        MATBinding.MeasureAction("level_achieved");
    }

    void OnDestroy()
    {
        Player.onLevelUpdated -= TrackLevel;
        Player.onPurchase -= TrackPurchase;
    }
}
