// Stand-in for the Appodeal Unity plug-in (AppodealAds.Unity.Api/.Common): ads that are always loaded and play to their end.
using System.Collections.Generic;
using AppodealAds.Unity.Common;
using MovementEffects;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed();
    }
}

namespace AppodealAds.Unity.Api
{
    /// <summary>
    /// Every ad type counts as loaded. show plays the ad: on the next host frame the registered
    /// rewarded-video listener hears shown, finished(1, "reward") and closed, in that order.
    /// </summary>
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;
        public const int REWARDED_VIDEO = 128;

        static IRewardedVideoAdListener rewardedListener;

        static Appodeal()
        {
            UnityEngine.HostLoop.Resetting += () => rewardedListener = null;
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedListener = listener;
        }

        public static void setCustomRule(string name, bool value) { }

        public static bool isLoaded(int adTypes)
        {
            return true;
        }

        public static bool show(int adTypes)
        {
            UnityEngine.Debug.Log((adTypes & REWARDED_VIDEO) != 0 ? "Appodeal: rewarded video shown" : "Appodeal: interstitial shown");
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedListener != null)
                Timing.RunCoroutine(PlayRewarded(rewardedListener), Segment.RealtimeUpdate);
            return true;
        }

        static IEnumerator<float> PlayRewarded(IRewardedVideoAdListener listener)
        {
            yield return 0f;
            listener.onRewardedVideoShown();
            listener.onRewardedVideoFinished(1, "reward");
            listener.onRewardedVideoClosed();
        }
    }
}
