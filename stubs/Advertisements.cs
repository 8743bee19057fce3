// Stand-in for the ads service (UnityEngine.Advertisements): no ad is shown. A rewarded video fails
// before Initialize, and after it counts as watched to the end.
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
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static void Show(string placementId, ShowOptions options) =>
            options.resultCallback?.Invoke(isInitialized ? ShowResult.Finished : ShowResult.Failed);
    }
}
