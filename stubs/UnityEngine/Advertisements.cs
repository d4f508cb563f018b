// Stand-in for Unity Ads: no ad network; an ad that is shown is printed, and a rewarded video reports the viewer's result.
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
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        // Whether ads are loaded, and what the viewer does with the next rewarded videos; only tests change them.
        public static bool ready = true;
        public static ShowResult viewerResult = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode = false)
        {
            isInitialized = true;
            Console.WriteLine("[ad] service started for game " + gameId + (testMode ? " in test mode" : ""));
        }

        public static bool IsReady(string placementId = null) => isInitialized && ready;

        public static void Show() => Show("video", null);

        public static void Show(string placementId, ShowOptions options)
        {
            if (!isInitialized)
                return;
            Console.WriteLine("[ad] " + placementId + " shown" + (options == null ? "" : ": " + viewerResult));
            options?.resultCallback?.Invoke(viewerResult);
        }

        internal static void Reset()
        {
            isInitialized = false;
            ready = true;
            viewerResult = ShowResult.Finished;
        }

        public static class Banner
        {
            public static void Show() => Print("banner shown");
            public static void Hide(bool destroy) => Print("banner hidden");
            static void Print(string what)
            {
                if (isInitialized)
                    Console.WriteLine("[ad] " + what);
            }
        }
    }
}
