// Stands in for the ad SDK's events (namespace AMEvents): banner, interstitial and rewarded-video
// ads, the app pause/resume events and the internet check. No ad is really shown: a shown ad plays
// through its events (impression at once; success for a rewarded one and closed as soon as the
// engine next runs its timers, so a caller that subscribes to Closed right after Show hears it).
//
// Host API (tests and example/ only; the scripts never call these):
//   Ad.Interstitial.Loaded, Ad.RewardedVideo.Loaded  - whether an ad is loaded (default true);
//       setting a rewarded video to loaded raises Ready.
//   AMUtils.AMNetwork.Connected                      - connectivity (default true).
//   Ad.Banner.Visible                                 - whether the banner is on screen (read only).
//   Ad.ClickCross()                                   - the player clicks the banner's cross.
//   AMEvents.RaisePause(), AMEvents.RaiseResume()     - the app goes to the background / comes back.
// Ads removed with Banner.DisableAd() stay removed across restarts (kept in PlayerPrefs).
using System;
using UnityEngine;

namespace AMEvents
{
    /// <summary>Raises an SDK event: every handler runs even if one throws (that one is logged).</summary>
    static class SdkEvent
    {
        internal static void Raise(Delegate handlers, params object[] args)
        {
            if (handlers == null) return;
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        /// <summary>Run <paramref name="action"/> when the engine next runs its timers (this frame's, if
        /// they are still to come, else the next frame's), as an SDK callback arrives after the call.</summary>
        internal static void Later(Action action) { World.AddTimer(null, Time.time, action); }
    }

    public static class AMEvents
    {
        /// <summary>The app went to the background.</summary>
        public static event Action PauseEvent;
        /// <summary>The app came back to the foreground.</summary>
        public static event Action ResumeEvent;

        /// <summary>Host: the app goes to the background.</summary>
        public static void RaisePause() { SdkEvent.Raise(PauseEvent); }
        /// <summary>Host: the app comes back to the foreground.</summary>
        public static void RaiseResume() { SdkEvent.Raise(ResumeEvent); }
    }

    public static class Ad
    {
        /// <summary>The player clicked the banner's cross.</summary>
        public static event Action CrossClicked;

        public static void EnableCross(bool enable) { }

        /// <summary>Host: the player clicks the cross of the banner (only while the banner shows).</summary>
        public static void ClickCross()
        {
            if (Banner.Visible) SdkEvent.Raise(CrossClicked);
        }

        public static class Banner
        {
            const string DisabledKey = "AMSDK.AdDisabled";
            static bool shown;

            /// <summary>Whether the banner is on screen: asked for, and ads not removed.</summary>
            public static bool Visible { get { return shown && !IsAdDisabled(); } }

            /// <summary>True once ads were removed (remembered across restarts).</summary>
            public static bool IsAdDisabled() { return PlayerPrefs.GetInt(DisabledKey, 0) == 1; }

            /// <summary>Remove ads for good: no banner and no interstitials from now on.</summary>
            public static void DisableAd()
            {
                PlayerPrefs.SetInt(DisabledKey, 1);
            }

            public static void SetBannerVisible(bool visible) { shown = visible; }
        }

        public static class Interstitial
        {
            /// <summary>Host: whether an interstitial is loaded (default true).</summary>
            public static bool Loaded { get; set; } = true;

            public static event Action Impression;
            public static event Action Closed;

            /// <summary>An interstitial can be shown: one is loaded, the device is online and ads are not removed.</summary>
            public static bool IsCommercialReady()
            {
                return Loaded && AMUtils.AMNetwork.IsConnected() && !Banner.IsAdDisabled();
            }

            /// <summary>Show the interstitial if one can be shown: Impression now, Closed once it is over.</summary>
            public static void Show()
            {
                if (!IsCommercialReady()) return;
                SdkEvent.Raise(Impression);
                SdkEvent.Later(() => SdkEvent.Raise(Closed));
            }
        }

        public static class RewardedVideo
        {
            static bool loaded = true;

            /// <summary>Host: whether a rewarded video is loaded (default true); turning it on raises Ready.</summary>
            public static bool Loaded
            {
                get { return loaded; }
                set
                {
                    bool was = IsReady();
                    loaded = value;
                    if (!was && IsReady()) SdkEvent.Raise(Ready);
                }
            }

            public static event Action Impression;
            /// <summary>A rewarded video is ready to show.</summary>
            public static event Action Ready;
            /// <summary>The player watched the video through; the argument is the reward amount.</summary>
            public static event Action<int> Success;
            public static event Action Closed;

            /// <summary>The reward amount Success passes.</summary>
            public const int Reward = 1;

            /// <summary>A video is loaded and the device is online.</summary>
            public static bool IsReady() { return loaded && AMUtils.AMNetwork.IsConnected(); }

            /// <summary>Show the video if one is ready: Impression now; Success, Closed and (the next
            /// video being loaded) Ready once it is over.</summary>
            public static void Show()
            {
                if (!IsReady()) return;
                SdkEvent.Raise(Impression);
                SdkEvent.Later(() =>
                {
                    SdkEvent.Raise(Success, Reward);
                    SdkEvent.Raise(Closed);
                    if (IsReady()) SdkEvent.Raise(Ready);
                });
            }
        }
    }

    public static class Internet
    {
        /// <summary>The check found the internet.</summary>
        public static event Action Succeeded;
        /// <summary>The check found no connection.</summary>
        public static event Action NotEstablished;

        /// <summary>Check the connection (to <paramref name="url"/>, giving up after
        /// <paramref name="timeoutSeconds"/>): Succeeded or NotEstablished follows, by
        /// AMUtils.AMNetwork's connectivity, once the engine next runs its timers.</summary>
        public static void StartInternetChecking(string url, int timeoutSeconds)
        {
            SdkEvent.Later(() =>
            {
                if (AMUtils.AMNetwork.IsConnected()) SdkEvent.Raise(Succeeded);
                else SdkEvent.Raise(NotEstablished);
            });
        }
    }
}

namespace AMUtils
{
    public static class AMNetwork
    {
        /// <summary>Host: whether the device is online (default true).</summary>
        public static bool Connected { get; set; } = true;

        public static bool IsConnected() { return Connected; }
    }
}

namespace AMConfigsParser
{
    /// <summary>The build's parameters (read from the build's config in the SDK); the host may set them.</summary>
    public static class AMBuildParamsInside
    {
        /// <summary>The app's bundle id.</summary>
        public static string bundle = "com.example.hunting";
        /// <summary>Whether this build shows a banner.</summary>
        public static bool hasBanner = true;
    }
}
