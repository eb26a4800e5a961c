/*
 * Where data is read from; ReadCacheOrNetwork is 0 and thus the default.
 */
namespace GooglePlayGames.BasicApi {
    public enum DataSource {
        ReadCacheOrNetwork,
        ReadNetworkOnly,
    }
}
