// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ads are served. Once started, its
// placements are ready (the SDK reloads them), and a show is printed and finishes.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool started;
        // A test's switch: no placement fills.
        public static bool noFill;

        public static bool isSupported
        {
            get { return true; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            started = true;
            Console.WriteLine("[Unity Ads] started " + gameId);
        }

        public static bool IsReady(string placementId)
        {
            return started && !noFill;
        }

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[Unity Ads] shows video ad at placement " + placementId);
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Finished);
            }
        }
    }
}
