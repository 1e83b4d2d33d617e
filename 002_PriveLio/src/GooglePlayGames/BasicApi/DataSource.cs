/*
 * Play Games read policy. ReadCacheOrNetwork is 0 and so the default. ReadNetworkOnly is 1.
 */
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1
    }
}
