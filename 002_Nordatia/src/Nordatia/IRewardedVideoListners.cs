/*
 * Implements the Appodeal rewarded-video listener interface. Only the finished callback does
 * anything: it asks the AdsMonentization singleton to grant the reward.
 */
using UnityEngine;


using AppodealAds.Unity.Common;

 

namespace Nordatia

{
    public class IRewardedVideoListners : IRewardedVideoAdListener
	{
		public void onRewardedVideoClosed()
		{
		}

		public void onRewardedVideoFailedToLoad()
		{
		}

		public void onRewardedVideoFinished(int amount, string name)
		{
			// The reward amount and name passed in by the SDK are ignored.
			AdsMonentization.adsMonetization.GiveReward ();
		}

		public void onRewardedVideoLoaded()
		{
		}

		public void onRewardedVideoShown()
		{
		}

	}

}
