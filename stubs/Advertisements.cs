// Stand-in for the ad service (UnityEngine.Advertisements): no ad is shown. It is ready once
// initialised, and Show answers with what the host says the viewer does with the next ad
// (Finished unless told Skipped or Failed).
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
        static bool initialized;
        static ShowResult viewer = ShowResult.Finished;

        /// <summary>Host: what the viewer does with the next ad.</summary>
        public static void SetNextResult(ShowResult result)
        {
            viewer = result;
        }

        internal static void Reset()
        {
            initialized = false;
            viewer = ShowResult.Finished;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = viewer;
            viewer = ShowResult.Finished;
            Debug.Log("Ad " + placementId + ": " + result);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
