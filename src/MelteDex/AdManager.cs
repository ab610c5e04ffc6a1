namespace MelteDex
{
    using UnityEngine;
    using GoogleMobileAds.Api;
    using UnityEngine.Advertisements;

    public class AdManager
    {
        private static InterstitialAd mAdmobInterstitial = null;
        private static BannerView mAdmobBannerView;

        public AdManager()
        {
        }

        private static int mShowCount;

        private static int mInterCount;

        private static bool mAdmobShown;

        public static void ShowAd()
        {
            if (mShowCount < 3)
            {
                ShowAdmobBanner();
            }
            else
            {
                // Show interstitial ads.
                if (mInterCount < 2)
                {
                    ShowAdmobInterstitial();
                }
                else if (mInterCount < 4)
                {
                    ShowAdmobBanner();
                }
                else if (mInterCount < 5)
                {
                    ShowUnityAds();
                }
                else if (mInterCount < 6)
                {
                    ShowAdmobBanner();
                }
                else
                {
                    ShowAdmobBanner();
                    mInterCount = -1;
                }

                mInterCount++;
            }

            mShowCount++;
        }

        public static void Request()
        {
            if (mAdmobInterstitial == null || mAdmobShown || !mAdmobInterstitial.IsLoaded())
            {
                RequestAdmobInterstitial();
                mAdmobShown = false;
            }

            if (mAdmobBannerView != null)
            {
                mAdmobBannerView.Hide();
            }
        }

        public static void DestroyAll()
        {
            if (mAdmobInterstitial != null)
            {
                mAdmobInterstitial.Destroy();
            }
                
            if (mAdmobBannerView != null)
            {
                mAdmobBannerView.Destroy();
            }
        }

        private static void ShowAdmobInterstitial()
        {
            if (mAdmobInterstitial != null && mAdmobInterstitial.IsLoaded())
            {
                mAdmobInterstitial.Show();
                mAdmobShown = true;
            }
            else
            {
                ShowAdmobBanner();
            }
        }

        private static void ShowUnityAds()
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
            {
                ShowAdmobInterstitial();
            }
        }

        private static void RequestAdmobInterstitial()
        {
            #if UNITY_ANDROID
            string adUnitId = "ADMOB_INTERSTITIAL_ANDROID_UNIT_ID";
            #elif UNITY_IPHONE
            string adUnitId = "ADMOB_INTERSTITIAL_IOS_UNIT_ID";
            #else
            string adUnitId = "unexpected_platform";
            #endif

            if (mAdmobInterstitial != null)
            {
                mAdmobInterstitial.Destroy();
            }

            // Initialize an InterstitialAd.
            mAdmobInterstitial = new InterstitialAd(adUnitId);

            // Create an ad request.
            AdRequest request = new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("TEST_DEVICE_ID")
                .Build();

            // Load the interstitial with the request.
            mAdmobInterstitial.LoadAd(request);
        }

        private static void ShowAdmobBanner()
        {
            #if UNITY_ANDROID
            string adUnitId = "ADMOB_BANNER_ANDROID_UNIT_ID";
            #elif UNITY_IPHONE
            string adUnitId = "ADMOB_BANNER_IOS_UNIT_ID";
            #else
            string adUnitId = "unexpected_platform";
            #endif

            if (mAdmobBannerView != null)
            {
                mAdmobBannerView.Destroy();
            }

            // Initialize a BannerView.
            mAdmobBannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

            // Create an ad request.
            AdRequest request = new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                .AddTestDevice("TEST_DEVICE_ID")
                .Build();

            // Load the banner with the request.
            mAdmobBannerView.LoadAd(request);
        }
    }
}
