// Stand-in for the Google Mobile Ads plugin (the rest of GoogleMobileAds.Api): no ad network here;
// banners and interstitials log when they load, show, hide or are destroyed.
namespace GoogleMobileAds.Api
{
    using System;
    using UnityEngine;

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    /// <summary>
    /// Test devices get test ads; every device here is one.
    /// </summary>
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    /// <summary>
    /// A banner shows itself once loaded.
    /// </summary>
    public class BannerView
    {
        readonly string mAdUnitId;
        readonly AdPosition mPosition;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            mAdUnitId = adUnitId;
            mPosition = position;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("AdMob: banner " + mAdUnitId + " loaded and shown at " + mPosition);
        }

        public void Hide()
        {
            Debug.Log("AdMob: banner hidden");
        }

        public void Destroy()
        {
            Debug.Log("AdMob: banner destroyed");
        }
    }

    public class InterstitialAd
    {
        readonly string mAdUnitId;
        bool mLoaded;

        public InterstitialAd(string adUnitId)
        {
            mAdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            mLoaded = true;
            Debug.Log("AdMob: interstitial " + mAdUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return mLoaded;
        }

        /// <summary>
        /// An interstitial shows once; another must be loaded for the next.
        /// </summary>
        public void Show()
        {
            if (mLoaded)
            {
                mLoaded = false;
                Debug.Log("AdMob: interstitial shown");
            }
        }

        public void Destroy()
        {
            mLoaded = false;
            Debug.Log("AdMob: interstitial destroyed");
        }
    }
}
