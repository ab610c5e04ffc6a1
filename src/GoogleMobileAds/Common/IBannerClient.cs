namespace GoogleMobileAds.Common

{

    using System;

    using GoogleMobileAds.Api;



    /// <summary>
    /// Platform client behind the banner; internal, so only this assembly implements it; the other
    /// calls act on the view that CreateBannerView makes.
    /// </summary>
    internal interface IBannerClient

    {

        // Occurs when an ad is received.

        event EventHandler<EventArgs> OnAdLoaded;



        // Occurs when an ad fails to load.

        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;



        // Occurs when an ad opens an overlay that covers the screen.

        event EventHandler<EventArgs> OnAdOpening;



        // Occurs when an ad returns from an open overlay to the application.

        event EventHandler<EventArgs> OnAdClosed;



        // Occurs when an ad leaves the application (e.g., to go to the browser).

        event EventHandler<EventArgs> OnAdLeavingApplication;



        // Create a banner view.

        void CreateBannerView(

                              string adUnitId, AdSize adSize, AdPosition position);



        // Loads the ad request.

        void LoadAd(AdRequest request);



        // Show this BannerView on the screen.

        void ShowBannerView();



        // Hide this BannerView.

        void HideBannerView();



        // Destroys this BannerView and frees all memory associated with it.

        void DestroyBannerView();

    }

}
