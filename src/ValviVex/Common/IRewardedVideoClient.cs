using System;
using ValviVex.Api;

namespace ValviVex.Common
{
	/// <summary>
	/// Rewarded video ad client.
	/// </summary>
	public interface IRewardedVideoClient
	{
		/// <summary>
		/// OnAdLoaded event is fired when the rewarded video ad has loaded.
		/// </summary>             
		event EventHandler<EventArgs> OnAdLoaded;

		/// <summary>
		/// Fired when the ad is shown.
		/// </summary>
		event EventHandler<EventArgs> OnAdShown;

		/// <summary>
		/// Fired when an ad has been clicked.
		/// </summary>
		event EventHandler<EventArgs> OnAdClicked;

		/// <summary>
		/// OnAdClosed event is fired when the rewarded video ad has been closed by the user.
		/// </summary>             
		event EventHandler<EventArgs> OnAdClosed;

		/// <summary>
		/// OnAdFailedToLoad event is fired when the rewarded video ad has failed to load.
		/// </summary>             
		event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>
		/// OnVideoStarted event is fired when the rewarded video ad has started playing
		/// </summary>         
		event EventHandler<EventArgs> OnVideoStarted;

		/// <summary>
		/// OnVideoCompleted event is fired when the rewarded video ad has completed video
		/// </summary>         
		event EventHandler<EventArgs> OnVideoCompleted;

		/// <summary>
		/// OnRewarded event is fired when the rewarded video ad has rewarded the user
		/// </summary>          
		event EventHandler<RewardedEventArgs> OnRewarded;

		/// <summary>
		/// Fired when rewarded ad failed to show
		/// </summary>
		event EventHandler<EventArgs> OnRewardFailed;

		/// <summary>
		/// Takes a cache count as a plain int; nothing in this contract restricts its range, so
		/// zero and negative values can reach implementations.
		/// </summary>
		void SetCL(int cacheCount);

		/// <summary>
		/// Loads a new rewarded video ad.
		/// </summary>
		void LoadAd();

		/// <summary>
		/// Check if the rewarded ad is loaded and ready to be displayed.
		/// </summary>
		/// <returns><c>true</c>, if ready was ised, <c>false</c> otherwise.</returns>
		bool IsReady();

		/// <summary>
		/// Present the rewarded ad to the user.
		/// </summary>
		void Show();

		/// <summary>
		/// With params, calling this with no ids passes an empty array rather than null, but a
		/// caller can still pass an explicit null array.
		/// </summary>
		void Show(params int[] networkIds);

		/// <summary>
		/// Destroys the rewarded video ad instance.
		/// </summary>
		void Destroy();
	}
}
