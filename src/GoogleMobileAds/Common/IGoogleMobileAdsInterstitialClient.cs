using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An IGoogleMobileAdsInterstitialClient defines the interface for communication with
    /// an underlying interstitial ad client. This interface can be extended to provide support
    /// for underlying platform specific SDKs.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an instance of a InterstitialClient.
        /// </summary>
        /// <param name="adUnitId">An adUnitId used for testing.</param>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an interstitial ad.
        /// </summary>
        /// <param name="request">Request object to load a test ad with.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Checks if the ad is loaded.
        /// </summary>
        /// <returns>true if the interstitial ad is loaded, false otherwise</returns>
        bool IsLoaded();

        /// <summary>
        /// Used to show the interstitial.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial ad.
        /// </summary>
        void DestroyInterstitial();

        /// <summary>
        /// Setup a listener that fires in-app purchasing events.
        /// </summary>
        void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey);
    }

    /// <summary>
    /// An IInAppPurchaseListener interface used to for in app purchase event handling.
    /// </summary>
    internal interface IInAppPurchaseListener
    {
        /// <summary>
        /// This method fires an in app purchase event to the publisher's event handlers.
        /// </summary>
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Called by the underlying implementation to send an is valid receipt event
        /// to the publisher's event handler.
        /// </summary>
        bool FireIsValidPurchase(string sku);
    }
}
