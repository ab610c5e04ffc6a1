namespace GoogleMobileAds.Api

{

    /// <summary>

    /// Represents a result to be sent to the Google Mobile Ads SDK.

    /// Use this to confirm an in-app purchase was successfully committed or

    /// cancelled.

    /// </summary>

    public enum PurchaseResolutionType

    {

        /// <summary>

        /// Represents a failure (unknown server error, network error, etc.).

        /// </summary>

        Failure,



        /// <summary>

        /// Represents a success.

        /// </summary>

        Success,



        /// <summary>

        /// Represents that the product was cancelled (user action).

        /// </summary>

        Cancelled,



        /// <summary>

        /// Represents that the product is invalid (not approved in PAS, doesn't

        /// exist in store).

        /// </summary>

        InvalidProduct

    }

}
