/*
 * Player stats loader: given a GoogleApiClient and a bool flag, loadPlayerStats returns a
 * PendingResult that later yields a Stats_LoadPlayerStatsResultObject.
 */
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
