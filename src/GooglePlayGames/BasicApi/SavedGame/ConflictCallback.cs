namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// A delegate for a conflict resolution callbacks.
    /// See <see cref="ISavedGameClient.OpenWithManualConflictResolution"/> which takes
    /// one of these as a parameter.
    /// </summary>
    /// <param name="resolver">
    /// Object on which to call ChooseMetadata in the event of a conflict. This
    /// method takes in two files to resolve between the original and
    /// unmerged changes.
    /// </param>
    /// <param name="original">The revision in conflict.</param>
    /// <param name="originalData">Data for the revision in conflict.</param>
    /// <param name="unmerged">The newly found revision.</param>
    /// <param name="unmergedData">Data for the newly found revision.</param>
    public delegate void ConflictCallback(
        IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);
}
