namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Predefined ad positions.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Places the AdView at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Places the AdView at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Places the AdView at the top left corner of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Places the AdView at the top right corner of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Places the AdView at the bottom left corner of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Places the AdView at the bottom right corner of the screen.
        /// </summary>
        BottomRight
    }
}
