namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Controls how to resolve saved game conflicts for <see cref="ISavedGameClient"/>.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Indicates that conflicts should be resolved in favor of the version
        /// of the game that has the longest total length of played time.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Indicates that conflicts should be resolved in favor
        /// of the 'original' snapshot which was passed to <c>ResolveConflict</c>.
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Indicates that conflicts should be resolved in favor
        /// of the 'unmerged' snapshot passed to <c>ResolveConflict</c>.
        /// </summary>
        UseUnmerged,
    }
}
