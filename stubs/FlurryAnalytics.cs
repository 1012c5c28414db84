// Stand-in for the Flurry analytics plug-in (KHD): nothing is sent; a started session prints its events.
using System;

namespace KHD
{
    public class FlurryAnalytics
    {
        public static readonly FlurryAnalytics Instance = new FlurryAnalytics();
        bool started;

        public void SetDebugLogEnabled(bool enabled)
        {
        }

        public void StartSession(string androidApiKey, string iosApiKey, bool sendErrorsToFlurry)
        {
            started = true;
            Console.WriteLine("[Flurry] session started " + androidApiKey);
        }

        public void LogEvent(string eventName)
        {
            if (started)
            {
                Console.WriteLine("[Flurry] event " + eventName);
            }
        }
    }
}
