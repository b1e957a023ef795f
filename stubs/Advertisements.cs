// Stand-in for the ad service (UnityEngine.Advertisements): not rebuilt and never on the network.
// It is ready only after an initialize in test mode; Show prints a line and reports the ad as
// finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed = 0, Skipped = 1, Finished = 2 }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public class Advertisement
    {
        static bool testMode;

        public static void Initialize(string gameId, bool testMode) => Advertisement.testMode = testMode;

        public static bool IsReady(string placementId) => testMode;

        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Log($"[ad] showing a test {placementId} ad");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }

        internal static void Reset() => testMode = false;
    }
}
