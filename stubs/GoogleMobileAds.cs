// Stand-in for Google Mobile Ads: an ad service, not rebuilt. An ad is ready as soon as it is
// loaded; showing it logs the unit id and spends the load.
using UnityEngine;

namespace GoogleMobileAds.Api;

public class InterstitialAd
{
    readonly string adUnitId;
    bool loaded;

    public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

    public void LoadAd(AdRequest request) => loaded = true;

    public bool IsLoaded() => loaded;

    public void Show()
    {
        Debug.Log("Interstitial ad shown: " + adUnitId);
        loaded = false;
    }
}

public class AdRequest
{
    public class Builder
    {
        public Builder AddTestDevice(string deviceId) => this;
        public AdRequest Build() => new AdRequest();
    }
}
