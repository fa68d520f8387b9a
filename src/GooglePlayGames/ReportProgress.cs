namespace GooglePlayGames
{
    using System;

    /// <summary>
    /// The delegate for the ReportProgress operation
    /// invoked by the native client.
    /// </summary>
    /// <param name="id">Achievement identifier.</param>
    /// <param name="progress">Progress to report.</param>
    /// <param name="callback">Callback to invoke with the final status.</param>
    internal delegate void ReportProgress(
        string id,
        double progress,
        Action<bool> callback);
}
