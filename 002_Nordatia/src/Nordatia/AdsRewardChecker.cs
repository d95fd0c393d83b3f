/*
 * Names each reward, bonus or discount case tied to ads. The values are implicit ordinals starting
 * at 0 for Map_OverInsta_Bone. If these numbers are stored or compared anywhere, inserting a
 * member shifts every later value.
 */
using UnityEngine;
using GoogleMobileAds.Api;


namespace Nordatia
{
	public enum AdsRewardChecker
	{
        Map_OverInsta_Bone,
		Bones_Reward_0,
        Bones_Reward_1,
        Bones_Reward_2,
        Coins_Reward_0,
        Coins_Reward_1,
        Coins_Reward_2,
        Bones_From_GamePlay,
        Level_Win_Extra_Bones,
        isKtmDiscount,
        isBlackBullDiscount,
        Low_Bones_Msg,
        DRS_Double,
        REDUCE_DIFF
    }
}
