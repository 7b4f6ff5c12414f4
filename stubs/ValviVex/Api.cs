// Stand-in for the ValviVex ad SDK: every rewarded ad is ready and reported watched to the end,
// so its reward callback runs; an interstitial shows nothing. It is an ad service: nothing is bought.
using System;

namespace ValviVex.Api
{
    public class AdFailedToLoadEventArgs : EventArgs { public string Message { get; set; } }
    public class RewardedEventArgs : EventArgs { public string Type { get; set; } public double Amount { get; set; } }
    public enum SplashOrientation { Portrait, Landscape }

    public static class AdStandIn
    {
        public static bool IsRewardedReady(string placement) => true;
        public static void ShowRewarded(string placement, EventHandler<RewardedEventArgs> onRewarded)
        {
            onRewarded?.Invoke(null, new RewardedEventArgs { Type = placement, Amount = 1 });
        }
        public static void ShowInterstitial(string placement) { }
    }
}
