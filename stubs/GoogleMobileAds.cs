// Stand-in for the ad plug-in's GoogleMobileAds.Api types, which the interfaces in
// src/GoogleMobileAds/Common name. No ad service is reached: the types are empty.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
