namespace GoogleMobileAds.Api

{

    /// <summary>
    /// Implemented by the app to run its own purchase flow when an ad requests a purchase.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor

    {

        /// <summary>

        /// Occurs when an in-app purchase is requested.

        /// </summary>

        /// <param name="purchase">Custom in-app purchase.</param>

        void ProcessInAppPurchase(ICustomInAppPurchase purchase);

    }

}
