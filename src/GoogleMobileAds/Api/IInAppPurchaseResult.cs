namespace GoogleMobileAds.Api

{

    /// <summary>
    /// Handed to ProcessCompletedInAppPurchase for one purchase.
    /// </summary>
    public interface IInAppPurchaseResult

    {

        /// <summary>

        /// Gets the purchase product id.

        /// </summary>

        /// <value>The product identifier.</value>

        string ProductId { get; }



        /// <summary>

        /// Finishes the purchase.  This should only be called after the purchase

        /// or transaction is successful and the item is consumed.

        /// </summary>

        void FinishPurchase();

    }

}
