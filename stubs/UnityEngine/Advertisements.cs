// Stand-in for the ad service (UnityEngine.Advertisements): no ads are shown. Every placement is
// ready and every show answers Finished at once, unless a test sets otherwise.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static HashSet<string> NotReady = new HashSet<string>();
        public static ShowResult Result = ShowResult.Finished;

        public static bool IsReady(string placement) { return !NotReady.Contains(placement); }

        /// <summary>
        /// A placement that is not ready answers Failed.
        /// </summary>
        public static void Show(string placement, ShowOptions options)
        {
            ShowResult result = IsReady(placement) ? Result : ShowResult.Failed;
            Debug.Log("Ad " + placement + ": " + result);
            if (options != null && options.resultCallback != null) options.resultCallback(result);
        }

        public static class Banner
        {
            public static bool isShowing;
            public static void Show(string placement) { isShowing = true; }
            public static void Hide() { isShowing = false; }
        }
    }
}
