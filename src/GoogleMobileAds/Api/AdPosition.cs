namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the ad's vertical and horizontal position on screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Members take values 0 to 6 in this order.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
    }
}
