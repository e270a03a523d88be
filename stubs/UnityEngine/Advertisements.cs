// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): ready a frame after Initialize;
// every ad it shows is reported as finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool ready;

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("[UnityAds] Initialize " + gameId);
            Runtime.Later(() => ready = true);
        }

        public static bool IsReady(string zoneId) { return ready; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Debug.Log("[UnityAds] Show " + zoneId);
            Runtime.Later(() => options.resultCallback(ShowResult.Finished));
        }
    }
}
