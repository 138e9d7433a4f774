// Stand-ins of the ad service (UnityEngine.Advertisements) and of billing (UnityEngine.Purchasing): no real ads and
// no purchases. A test-mode ad plays and ends as watched; billing only exists to be imported, and answers unpaid.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
        public string gamerSid;
    }

    public static class Advertisement
    {
        static bool testMode;
        public static bool isInitialized { get; private set; }
        public static bool isShowing { get; private set; }
        /// <summary>Only a test's own call sets the result of the next ad (Skipped or Failed); it is used once.</summary>
        public static ShowResult? NextResult;
        /// <summary>How many ads were shown, for the host to read.</summary>
        public static int ShownCount { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Advertisement.testMode = testMode;
            Console.WriteLine("[ads] initialized " + gameId + (testMode ? " (test mode)" : ""));
        }
        public static bool IsReady() => isInitialized;
        public static bool IsReady(string placementId) => isInitialized;
        public static void Show() => Show(null, null);
        public static void Show(string placementId) => Show(placementId, null);
        /// <summary>Plays the ad; its result reaches the callback on a later frame: Finished for a test-mode ad, as a
        /// watched test ad ends, and Failed otherwise, since no real ad can be fetched here.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (!isInitialized) return;
            ShownCount++;
            isShowing = true;
            Console.WriteLine("[ads] showing " + (placementId ?? "interstitial"));
            ShowResult result = NextResult ?? (testMode ? ShowResult.Finished : ShowResult.Failed);
            NextResult = null;
            Engine.NextFrame(() => { isShowing = false; options?.resultCallback?.Invoke(result); });
        }
        internal static void Reset() { isInitialized = testMode = isShowing = false; NextResult = null; ShownCount = 0; }
    }
}

namespace UnityEngine.Purchasing
{
    /// <summary>Billing stand-in: no store here, so nothing is ever bought.</summary>
    public static class UnityPurchasing
    {
        public static bool IsPurchased(string productId) => false;
    }
}
