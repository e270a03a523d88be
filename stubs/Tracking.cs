// Stand-ins for the tracking SDKs: MAT (MATBinding, MATItem) logs each call with its values;
// GoogleAnalytics is the component the boot adds.
using System.Linq;
using UnityEngine;

public class MATItem
{
    public string name;
    public int quantity;
    public double unitPrice;
    public double revenue;
}

public static class MATBinding
{
    /// <summary>
    /// Every call here only writes a log line and nothing is sent; the tracking SDK itself reports
    /// sessions and events to its measurement service.
    /// </summary>
    static void Log(string call) { Debug.Log("[MAT] " + call); }

    public static void Init(string advertiserId, string conversionKey) { Log("Init " + advertiserId + " " + conversionKey); }

    public static void SetPackageName(string packageName) { Log("SetPackageName " + packageName); }

    public static void SetDebugMode(bool debug) { Log("SetDebugMode " + debug); }

    public static void SetDelegate(bool enable) { Log("SetDelegate " + enable); }

    public static void SetSiteId(string siteId) { Log("SetSiteId " + siteId); }

    public static void MeasureSession() { Log("MeasureSession"); }

    public static void MeasureAction(string eventName) { Log("MeasureAction " + eventName); }

    public static void SetEventLevel(int level) { Log("SetEventLevel " + level); }

    public static void SetPayingUser(bool isPayingUser) { Log("SetPayingUser " + isPayingUser); }

    public static void MeasureActionWithEventItems(string eventName, MATItem[] items, int eventItemCount, string refId,
        double revenue, string currency, int transactionState, string receipt, string receiptSignature)
    {
        Log("MeasureActionWithEventItems " + eventName + " items [" +
            string.Join(", ", items.Select(i => i.name + " x" + i.quantity + " at " + i.unitPrice + " = " + i.revenue)) +
            "] revenue " + revenue + " " + currency);
    }
}

public class GoogleAnalytics : MonoBehaviour { }
