// Stand-in for the Appodeal ads SDK (not the real library): in-process ads, initialized kinds count as loaded, show runs the listener's shown, finished, closed; nothing is paid.
using System.Collections.Generic;
using UnityEngine;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void confirm(int adTypes);
        bool isLoaded(int adTypes);
        bool show(int adTypes);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void setSkippableVideoCallbacks(ISkippableVideoAdListener listener);
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
    }

    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded();
        void onInterstitialShown();
        void onInterstitialClosed();
    }

    public interface ISkippableVideoAdListener
    {
        void onSkippableVideoLoaded();
        void onSkippableVideoShown();
        void onSkippableVideoFinished();
        void onSkippableVideoClosed();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }

    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);
        void accessCoarseLocationResponse(int result);
    }
}

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int SKIPPABLE_VIDEO = 2;
        public const int REWARDED_VIDEO = 128;

        static IAppodealAdsClient client;
        static Appodeal() { Host.Resetting += () => client = null; }

        // Stand-in host: the client in use (an AndroidAppodealClient, whose record the start can read).
        public static IAppodealAdsClient Client { get { return client ?? (client = AppodealAdsClientFactory.GetAppodealAdsClient()); } }

        public static void initialize(string appKey, int adTypes) { Client.initialize(appKey, adTypes); }
        public static void confirm(int adTypes) { Client.confirm(adTypes); }
        public static bool isLoaded(int adTypes) { return Client.isLoaded(adTypes); }
        public static bool show(int adTypes) { return Client.show(adTypes); }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Client.setInterstitialCallbacks(listener); }
        public static void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { Client.setSkippableVideoCallbacks(listener); }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { Client.setRewardedVideoCallbacks(listener); }
    }
}

namespace AppodealAds.Unity.Android
{
    using AppodealAds.Unity.Api;

    public class AndroidAppodealClient : IAppodealAdsClient
    {
        // Record: the app key and kinds initialized, kinds confirmed, and each ad kind shown, in order.
        public string AppKey;
        public int InitializedTypes, ConfirmedTypes;
        public readonly List<int> Shown = new List<int>();
        IInterstitialAdListener interstitial;
        ISkippableVideoAdListener skippable;
        IRewardedVideoAdListener rewarded;

        public void initialize(string appKey, int adTypes)
        {
            AppKey = appKey;
            InitializedTypes |= adTypes;
            foreach (int kind in new[] { Appodeal.INTERSTITIAL, Appodeal.SKIPPABLE_VIDEO, Appodeal.REWARDED_VIDEO })
                if ((adTypes & kind) != 0) Loaded(kind);
        }

        public void confirm(int adTypes) { ConfirmedTypes |= adTypes; }
        /// <summary>
        /// An initialized kind counts as loaded at once here, while the real SDK reports an ad as
        /// loaded only after fetching it from its network.
        /// </summary>
        public bool isLoaded(int adTypes) { return (InitializedTypes & adTypes) != 0; }

        /// <summary>
        /// Here an ad shows instantly in-process and fires shown, finished and closed within this
        /// call; the real SDK displays network ads and calls back later. Only the lowest bit of the
        /// requested initialized kinds is shown: asking for 129 with both kinds initialized shows
        /// 1.
        /// </summary>
        public bool show(int adTypes)
        {
            int kind = adTypes & InitializedTypes;
            kind &= -kind;
            if (kind == 0) return false;
            Shown.Add(kind);
            Debug.Log("Appodeal: ad shown " + kind);
            if (kind == Appodeal.INTERSTITIAL) { interstitial?.onInterstitialShown(); interstitial?.onInterstitialClosed(); }
            else if (kind == Appodeal.SKIPPABLE_VIDEO) { skippable?.onSkippableVideoShown(); skippable?.onSkippableVideoFinished(); skippable?.onSkippableVideoClosed(); }
            else if (kind == Appodeal.REWARDED_VIDEO) { rewarded?.onRewardedVideoShown(); rewarded?.onRewardedVideoFinished(0, string.Empty); rewarded?.onRewardedVideoClosed(); }
            Loaded(kind);
            return true;
        }

        void Loaded(int kind)
        {
            if (kind == Appodeal.INTERSTITIAL) interstitial?.onInterstitialLoaded();
            else if (kind == Appodeal.SKIPPABLE_VIDEO) skippable?.onSkippableVideoLoaded();
            else if (kind == Appodeal.REWARDED_VIDEO) rewarded?.onRewardedVideoLoaded();
        }

        public void setInterstitialCallbacks(IInterstitialAdListener listener) { interstitial = listener; }
        public void setSkippableVideoCallbacks(ISkippableVideoAdListener listener) { skippable = listener; }
        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { rewarded = listener; }
    }
}
