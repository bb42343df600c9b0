namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Identifies an unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Identifies a male.
        /// </summary>
        Male,

        /// <summary>
        /// Identifies a female.
        /// </summary>
        Female
    }
}
