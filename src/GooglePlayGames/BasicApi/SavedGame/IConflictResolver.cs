namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Object used to resolve conflicts in saved games.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Chooses the meta data to use when resolving a conflict.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
