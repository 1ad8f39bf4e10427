/*
 * Wraps two Google Mobile Ads BannerViews, a standard banner and a medium rectangle, both anchored
 * at the bottom. Start loads the rectangle and hides it at once, so showRect later only has to
 * Show it. The banner view is created on the first showBanner. Each show method first checks
 * MainCameraScript's isBannershow or isRectshow flag, marks AdMob as the active kind and hides the
 * other network's ad, so only one is on screen.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMob : MonoBehaviour
{
    public string Android_BannerID;
    public string iOS_BannerID;
    public string Android_RectID;
    public string iOS_rectID;
    public GameObject mainCamera;

    BannerView bannerView;
    BannerView rectView;
    private bool is_close_interstitial;

    void Awake()
    {

    }

    void Start()
    {
        RequestRect();
        // Keeps the freshly requested rectangle from appearing until showRect is called.
        rectView.Hide();
    }

    //指定のバナー広告を表示
    public void showBanner()
    {
        if (!mainCamera.GetComponent<MainCameraScript>().isBannershow)
        {
            return;
        }
        mainCamera.GetComponent<MainCameraScript>().usingBannerKind = 1;
        ADGUnitySDK.hideADG();
        // The first call creates and loads the view; later calls re-show the same view without a
        // new request.
        if (this.bannerView == null)
        {
            this.RequestBanner();
        }
        else
        {
            this.bannerView.Show();
        }
       
    }

    //指定のバナー広告を非表示
    public void hideBanner()
    {
        if (this.bannerView != null)
        {
            this.bannerView.Hide();
        }
    }

    //指定のバナー広告をリクエストする
    void RequestBanner()
    {
        string adUnitId = Android_BannerID;

        this.bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);
    }

    //指定のバナー広告を表示
    public void showRect()
    {
        if (!mainCamera.GetComponent<MainCameraScript>().isRectshow)
        {
            return;
        }
        mainCamera.GetComponent<MainCameraScript>().usingRectKind = 1;
        ADGUnitySDKr.hideADG();
        if (this.rectView == null)
        {
            this.RequestRect();
        }
        else
        {
            this.rectView.Show();
        }
    }

    //指定のバナー広告を非表示
    public void hideRect()
    {
        if (this.rectView != null)
        {
            this.rectView.Hide();
            // Every hide requests a new ad into the same view, so the next showRect shows a fresh
            // load.
            AdRequest request = new AdRequest.Builder().Build();
            rectView.LoadAd(request);
        }

    }

    //指定のバナー広告をリクエストする
    void RequestRect()
    {
        string adUnitId = Android_RectID;

        this.rectView = new BannerView(adUnitId, AdSize.MediumRectangle, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();

        rectView.LoadAd(request);
    }
}
