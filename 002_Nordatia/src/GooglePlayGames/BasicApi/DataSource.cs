/*
 * Read policies; ReadCacheOrNetwork is 0, so it is the value of default(DataSource).
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
