// Stand-in for the Google Play services Java bindings (Com.Google.Android.Gms): the types the game's copied files name but do not hold.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }

    public class Status
    {
    }

    /// <summary>A result that never arrives: nothing is connected here.</summary>
    public class PendingResult<R>
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
