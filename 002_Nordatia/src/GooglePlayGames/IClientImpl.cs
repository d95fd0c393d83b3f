/*
 * Internal interface for the platform-specific operations: building a platform configuration,
 * fetching player stats, positioning popups and creating a token client.
 */
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>
    /// The callback receives a bool once reporting finishes, so callers learn the outcome
    /// asynchronously.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
    internal interface IClientImpl
    {
        GooglePlayGames.Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
                PlayGamesClientConfiguration clientConfig);

        /// <summary>
        /// Stats are delivered through the callback, together with a status code, so the method
        /// itself returns nothing.
        /// </summary>
        void GetPlayerStats(System.IntPtr apiClientPtr,
            System.Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);

        TokenClient CreateTokenClient(bool reset);
    }


}
