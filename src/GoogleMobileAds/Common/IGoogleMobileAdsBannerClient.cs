using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An IGoogleMobileAdsBannerClient defines the interface for communication with
    /// an underlying banner client. This interface can be extended to provide support
    /// for underlying platform specific SDKs.
    /// </summary>
    internal interface IGoogleMobileAdsBannerClient
    {
        /// <summary>
        /// Creates an instance of a BannerView.
        /// 
        /// Note: calling this method multiple times may incur memory usage that
        /// cannot be reclaimed. As such, it's recommended to call this once and
        /// reload this with LoadAd().
        /// </summary>
        /// <param name="adSize">Adsize of banner.</param>
        /// <param name="position">AdPosition of banner.</param>
        /// <param name="adUnitId">An adUnitId used for testing.</param>
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads a BannerView with an AdRequest.
        /// </summary>
        /// <param name="request">A request to load an ad.</param>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows the BannerView on the screen.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides the BannerView from the screen. The BannerView can be shown again by calling
        /// ShowBannerView().
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys the BannerView. Once this is called, the BannerView will be removed and cannot be
        /// used again.
        /// </summary>
        void DestroyBannerView();
    }
}
