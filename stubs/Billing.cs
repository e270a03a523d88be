// Stand-in for the OpenIAB billing plugin: the component with the purchase-succeeded event.
// It answers unpaid: it never reports a purchase by itself; only a test's own call raises it.
using System;
using OnePF;
using UnityEngine;

namespace OnePF
{
    public class Purchase
    {
        public string Sku { get; set; }
    }
}

public class OpenIABEventManager : MonoBehaviour
{
    public static event Action<Purchase> purchaseSucceededEvent;

    /// <summary>For a test only: reports a purchase as the store would.</summary>
    public static void ReportPurchaseForTest(Purchase purchase)
    {
        if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
    }
}
