namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, so its value is always 0.
        /// </summary>
        CustomTemplate,
    }
}
