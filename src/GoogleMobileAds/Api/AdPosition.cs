namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Represents positions on the screen where a <c>BannerView</c> can be placed.
    /// 
    /// Setting the AdPosition to Top will anchor the BannerView to the top of the screen and 
    /// center horizontally. Setting it to Bottom anchors to the bottom of the screen and also
    /// centers the banner.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Banner on the top middle of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Banner on the bottom middle of the screen.
        /// </summary>
        Bottom
    }
}
