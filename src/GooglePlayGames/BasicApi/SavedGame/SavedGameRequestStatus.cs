namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Status codes for saved game requests.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        /// <summary>The request successfully completed.</summary>
        Success = 1,

        /// <summary>The request timed out.</summary>
        TimeoutError = -1,

        /// <summary>Generic or unknown error.</summary>
        InternalError = -2,

        /// <summary>
        /// Failed due to being temporarily unable to authenticate
        /// the player.  The user should sign in and retry the
        /// operation.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// Some input was not valid.  This should not
        /// occur during normal operations.
        /// </summary>
        BadInputError = -4,
    }
}
