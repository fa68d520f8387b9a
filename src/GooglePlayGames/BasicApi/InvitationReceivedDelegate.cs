namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.BasicApi.Multiplayer;

    /// <summary>
    /// A delegate for a callback used by
    /// <see cref="PlayGamesPlatform.RegisterInvitationDelegate"/>. This
    /// will be called when a multiplayer invitation is received from another player.
    /// </summary>
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
