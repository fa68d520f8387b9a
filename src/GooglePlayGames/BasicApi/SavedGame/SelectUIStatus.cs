namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status of the Saved Game Selection UI.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>The user selected a saved game.</summary>
        SavedGameSelected = 1,

        /// <summary>The user closed the UI without making a selection.</summary>
        UserClosedUI = 2,

        /// <summary>
        /// The operation failed due to an internal error.
        /// </summary>
        InternalError = -1,

        /// <summary>The operation timed out.</summary>
        TimeoutError = -2,

        /// <summary>
        /// Failed due to being temporarily unable to authenticate
        /// the player.  The user should sign in and retry the
        /// operation.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Some input was not valid.  This should only occur if the maximum
        /// number of saved games is illegal to display (for example, negative)
        /// or if the maxNumberToDisplay is not supported.
        /// </summary>
        BadInputError = -4,
    }
}
