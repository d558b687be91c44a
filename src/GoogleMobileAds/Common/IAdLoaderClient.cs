/*
 * Pairs a LoadAd call that takes an AdRequest with two events, one for load failure and one for a
 * loaded custom native template ad.
 */
#region

using System;

#endregion

namespace GoogleMobileAds.Common
{
    // Must be implemented to load native ads.
    public interface IAdLoaderClient
    {
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}
