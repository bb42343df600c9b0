namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An interface that listens to ad events. Serves as a bridge between
    /// Unity code and the underlying ad implementation.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Called when an ad has successfully been loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Called when an ad has failed to load.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Called when an ad has been opened.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Called when an ad is about to be closed.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Called when an ad has been closed.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Called when an ad has caused the user to leave the application.
        /// </summary>
        void FireAdLeftApplication();
    }
}
