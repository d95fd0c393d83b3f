namespace Nordatia
{
    /// <summary>
    /// Remote-config switches. The fetched values are kept in the save under PlayerPrefStorage
    /// keys; with nothing fetched a dog crash respawns the rider instead of ending the level.
    /// </summary>
    public static class CloudConfigFire
    {
        public static bool toGameOverIfCrash
        {
            get { return SaveDataController.GetPlayPrefValue(PlayerPrefStorage.is_out_by_dog, 0) == 1; }
        }
    }
}
