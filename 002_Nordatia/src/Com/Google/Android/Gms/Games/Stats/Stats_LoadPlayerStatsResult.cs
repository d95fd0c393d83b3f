/*
 * Result type that adds the loaded PlayerStats to the Status inherited from Result.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats ();
	}
}
