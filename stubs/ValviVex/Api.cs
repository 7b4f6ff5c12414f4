// Stand-in for the ValviVex ad SDK: every rewarded ad is ready and reported watched to the end,
// so its reward callback runs; an interstitial shows nothing. It is an ad service: nothing is bought.
using System;

namespace ValviVex.Api
{
    public class AdFailedToLoadEventArgs : EventArgs { }
    public class RewardedEventArgs : EventArgs { }
    public enum SplashOrientation { }

    public static class AdStandIn
    {
        public static bool IsRewardedReady(string placement) => true;
        public static void ShowRewarded(string placement, EventHandler<RewardedEventArgs> onRewarded)
        {
            onRewarded?.Invoke(null, new RewardedEventArgs());
        }
        public static void ShowInterstitial(string placement) { }
    }
}
