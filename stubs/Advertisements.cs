// Stands in for the Unity Ads service (legacy listener API) used by AdManager.
// A plain stand-in: no network and no real ads; an ad plays at once and ends with viewerResult.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public enum BannerPosition
    {
        TOP_LEFT,
        TOP_CENTER,
        TOP_RIGHT,
        BOTTOM_LEFT,
        BOTTOM_CENTER,
        BOTTOM_RIGHT,
        CENTER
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
        // Placement reported to listeners by Show() with no placement id.
        private const string DefaultPlacement = "default";

        private static readonly List<IUnityAdsListener> listeners = new List<IUnityAdsListener>();

        /// <summary>
        /// How the viewer ends every ad shown. The host or a test may set Skipped or Failed.
        /// </summary>
        public static ShowResult viewerResult = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static void AddListener(IUnityAdsListener listener)
        {
            if (listener != null && !listeners.Contains(listener))
            {
                listeners.Add(listener);
            }
        }

        public static void RemoveListener(IUnityAdsListener listener)
        {
            listeners.Remove(listener);
        }

        public static bool IsReady()
        {
            return isInitialized;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized;
        }

        public static void Show()
        {
            Show(DefaultPlacement);
        }

        public static void Show(string placementId)
        {
            if (!IsReady(placementId))
            {
                return;
            }
            ShowResult result = viewerResult;
            // A copy, so listeners may add or remove listeners while being told.
            List<IUnityAdsListener> told = new List<IUnityAdsListener>(listeners);
            foreach (IUnityAdsListener listener in told)
            {
                listener.OnUnityAdsDidStart(placementId);
            }
            foreach (IUnityAdsListener listener in told)
            {
                listener.OnUnityAdsDidFinish(placementId, result);
            }
        }

        public static class Banner
        {
            /// <summary>
            /// Whether a banner shows. Show does nothing before Initialize.
            /// </summary>
            public static bool isShowing { get; private set; }

            public static void SetPosition(BannerPosition position)
            {
                // There is no screen, so the position changes nothing.
            }

            public static void Show(string placementId)
            {
                if (isInitialized)
                {
                    isShowing = true;
                }
            }

            public static void Hide()
            {
                isShowing = false;
            }
        }
    }
}
