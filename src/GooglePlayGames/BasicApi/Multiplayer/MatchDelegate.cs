namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate for a callback used by
    /// <see cref="PlayGamesPlatform.RegisterMatchDelegate"/>. This
    /// will be called when the user accepts to start a match via the
    /// standard UI, or system level notification.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
