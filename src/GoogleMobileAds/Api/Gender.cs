namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;
    using UnityEngine;

    /// <summary>
    /// Gender values for specifying gender on the AdRequest.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Represents an unknown gender for a mediation network.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Represents a male gender for a mediation network.
        /// </summary>
        Male,

        /// <summary>
        /// Represents a female gender for a mediation network.
        /// </summary>
        Female
    }
}
