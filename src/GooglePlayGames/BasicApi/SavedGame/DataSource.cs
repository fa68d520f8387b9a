namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The data source describes where game data may be read from.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// The option to read from either the cache or the network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Bypasses any local cache and read from the network.
        /// </summary>
        ReadNetworkOnly,
    }
}
