namespace GoogleMobileAds.Api

{

    /// <summary>
    /// Passed to ICustomInAppPurchaseProcessor; the app reports the outcome through
    /// RecordResolution.
    /// </summary>
    public interface ICustomInAppPurchase

    {

        /// <summary>

        /// Gets the purchase product id.

        /// </summary>

        /// <value>The product identifier.</value>

        string ProductId { get; }



        /// <summary>

        /// Records the resolution of a custom in-app purchase request.

        /// </summary>

        /// <param name="resolution">Resolution.</param>

        void RecordResolution(PurchaseResolutionType resolution);

    }

}
