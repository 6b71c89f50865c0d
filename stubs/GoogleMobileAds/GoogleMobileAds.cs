// Stand-in for the Google Mobile Ads plug-in and its demo script on "AdMob": a banner that can be hidden.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public bool shown = true;
        public void Hide() => shown = false;
    }
}

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public GoogleMobileAds.Api.BannerView bannerView = new GoogleMobileAds.Api.BannerView();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void HideAdmobBanner()
    {
        bannerView.Hide();
        Debug.Log("banner hidden");
    }
}
