namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Interface for handling in app purchases.
    /// </summary>
    public interface IInAppPurchaseHandler
    {
        /// <summary>
        /// Delegate that is invoked when an in app purchase has occurred.
        /// </summary>
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);

        /// <summary>
        /// Delegate that is invoked when a purchase validation event occurs.
        /// </summary>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Sets the Android public key.
        /// </summary>
        string AndroidPublicKey { get; }
    }

    /// <summary>
    /// Data that defines a product.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Consumes this in app purchase. After calling FinishPurchase your app
        /// will be credited with the in app purchase resources.
        /// </summary>
        void FinishPurchase();

        /// <summary>
        /// The product ID of this purchase.
        /// </summary>
        string ProductId { get; }
    }
}
