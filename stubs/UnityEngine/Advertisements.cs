// Stand-in for the engine's advertising service, which is not rebuilt here: supported unless a test
// says otherwise, ready once initialised on a supported platform; Show prints that an advert was
// shown and reports it finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        public static bool isSupported = true;
        public static bool allowPrecache;

        public static void Initialize(string appId, bool testMode) => initialized = true;

        public static bool isReady() => isSupported && initialized;

        public static void Show(string zoneId, ShowOptions options)
        {
            Engine.output.WriteLine("advert shown");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
