// Stand-in for libraries the game only names in using lines (AdvertisementController, NordatiaGames.progressManager, GameDistributeTrackingCS): one empty type each so the namespaces exist.
namespace AdvertisementController
{
    public static class AdvertisementControllerInfo
    {
    }
}

namespace NordatiaGames.progressManager
{
    public static class ProgressManagerInfo
    {
    }
}

namespace GameDistributeTrackingCS
{
    public static class GameDistributeTrackingInfo
    {
    }
}
