// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements). There is no ad network here: in test
// mode every placement is ready, as a test ad always fills; outside it none is. A shown ad ends as
// the viewer ends it: Finished, unless a test sets Skipped or Failed.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public interface IUnityAdsListener
    {
        void OnUnityAdsReady(string placementId);
        void OnUnityAdsDidError(string message);
        void OnUnityAdsDidStart(string placementId);
        void OnUnityAdsDidFinish(string placementId, ShowResult showResult);
    }

    public static class Advertisement
    {
        static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();
        static bool testMode;

        /// <summary>How the viewer ends the ads shown from now on.</summary>
        public static ShowResult viewerEnds = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
            Advertisement.testMode = testMode;
        }

        public static void AddListener(IUnityAdsListener listener) => listeners.Add(listener);

        public static void RemoveListener(IUnityAdsListener listener) => listeners.Remove(listener);

        public static bool IsReady(string placementId) => isInitialized && testMode;

        public static void Show(string placementId)
        {
            foreach (IUnityAdsListener listener in listeners.ToArray())
            {
                if (!IsReady(placementId))
                {
                    listener.OnUnityAdsDidError("Placement " + placementId + " is not ready");
                    continue;
                }
                listener.OnUnityAdsDidStart(placementId);
                listener.OnUnityAdsDidFinish(placementId, viewerEnds);
            }
        }

        /// <summary>Starts over: not initialized, no listeners, ads end Finished.</summary>
        public static void Reset()
        {
            isInitialized = false;
            testMode = false;
            listeners.Clear();
            viewerEnds = ShowResult.Finished;
        }
    }
}
