// Stand-in for UnityEngine.Advertisements (Unity Ads SDK): no ads are shown. An ad is always ready,
// and Show reports ShowResult.Finished to the options' resultCallback on the next engine frame.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() => true;

        public static bool IsReady(string placementId) => true;

        public static void Show() => Show(null, null);

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (callback != null) global::StubEngine.Engine.Post(() => callback(ShowResult.Finished));
        }
    }
}
