using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Provides read-only access to meta data properties of a saved game.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="ISavedGameMetadata"/> is open.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        string Filename { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        string Description { get; }

        /// <summary>
        /// Get the local URI used to retrieve the cover image
        /// for this save snapshot.
        /// </summary>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the total time played according to this save file's metadata.
        /// </summary>
        /// <value>
        /// The total time played.
        /// </value>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the timestamp of the last modification to this file.
        /// </summary>
        /// <value>
        /// The last modified timestamp.
        /// </value>
        DateTime LastModifiedTimestamp { get; }
    }
}
