namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enumerates the gender options.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, the value of an unset field.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
