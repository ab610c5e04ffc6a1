namespace GoogleMobileAds.Api

{

    /// <summary>
    /// Flow: IsValidPurchase decides whether a request for a sku goes ahead; after the purchase
    /// succeeds and the item is granted, ProcessCompletedInAppPurchase receives the result, whose
    /// FinishPurchase comes last.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor

    {

        /// <summary>

        /// Completes an in-app purchase.

        /// Call this method once the in-app purchase and transaction have

        /// succeeded and you are granted the non-consumable item. 

        /// Invoke this method immediately upon processing a valid purchase. This

        /// indicates to the Google Mobile Ads SDK that the signature has been

        /// verified, the transaction is resolved, the in-app purchase completed,

        /// and can be consumed.

        /// Note your application must be granted the item prior to calling this

        /// method.

        /// </summary>

        /// <param name="result">The in-app purchase result.</param>

        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);



        /// <summary>

        /// This method is called when you process an in-app purchase.  The public

        /// key for your app must have a valid "non-consumable" item registered for

        /// this sku.

        /// </summary>

        /// <returns>Determines whether the in-app purchase request is valid.</returns>

        /// <param name="sku">The product identifier</param>

        bool IsValidPurchase(string sku);



        /// <summary>

        /// Gets the Android public key from the Google Play DevConsole.

        /// </summary>

        /// <value>The android public key.</value>

        string AndroidPublicKey { get; }

    }

}
