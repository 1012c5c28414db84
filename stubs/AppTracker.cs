// Stand-in for the Leadbolt SDK (AppTrackerUnitySDK): no ads are served. Once started, each cache
// request fills its module, and a show is printed, uses the ad up and plays to the end.
using System;
using System.Collections.Generic;

namespace AppTrackerUnitySDK
{
    public static class AppTrackerAndroid
    {
        static bool started;
        static readonly HashSet<string> cached = new HashSet<string>();
        // A test's switch: no cache request fills.
        public static bool noFill;

        public static event Action<bool> onMediaFinishedEvent;

        public static void startSession(string apiKey, bool registerMonitor)
        {
            started = true;
            Console.WriteLine("[Leadbolt] started " + apiKey);
        }

        public static void loadModuleToCache(string placement)
        {
            if (started && !noFill)
            {
                cached.Add(placement);
            }
        }

        public static bool isAdReady(string placement)
        {
            return cached.Contains(placement);
        }

        public static void loadModule(string placement)
        {
            if (cached.Remove(placement))
            {
                Console.WriteLine("[Leadbolt] shows module " + placement);
                if (onMediaFinishedEvent != null)
                {
                    onMediaFinishedEvent(true);
                }
            }
        }
    }
}
