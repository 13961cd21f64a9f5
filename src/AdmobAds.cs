using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Scene-independent ad holder. Start publishes it as Instance and keeps it alive across scene
/// loads.
/// </summary>
public class AdmobAds : MonoBehaviour
{
    private string bannerID;
    private string rewardedID;
    private string interstitialID;

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardView;

    private HomeScene homeScene;

    public static AdmobAds Instance { get; set; }

    public bool rewardViewLoaded;
    public bool rewardViewShowed;
    public bool bannerViewShowed;
    public bool interstitialLoaded;
    public bool interstitialShowed;

    void Start()
    {
        // Instance is only set in Start, so anything that reads it earlier sees null.
        Instance = this;
        DontDestroyOnLoad(gameObject);

        homeScene = FindObjectOfType<HomeScene>();

        // Initialize the Google Mobile Ads SDK.
        string appId = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";

        // The SDK is initialized before the first interstitial request below.
        MobileAds.Initialize(appId);

        // Only the interstitial is requested at startup. The banner waits until a scene calls
        // RequestBanner.
        RequestInterstitial();

        Debug.Log("Admanger in start");
    }

    #region Banner
    public void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        // Each call destroys the last banner view, then creates a new bottom SmartBanner view and
        // stores it in bannerView.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleOnAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleOnAdOpened;
        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleOnAdClosed;
        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplication;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        bannerView.LoadAd(request);
    }

    public void DestroyBannerAd()
    {
        // bannerView is null until RequestBanner has run, so Destroy, Show and Hide all need a
        // prior request.
        bannerView.Destroy();
    }


    public void ShowBannerAd()
    {
        bannerView.Show();
    }
    public void HideBannerAd()
    {
        bannerView.Hide();
    }
    #endregion

    #region Banner CallBack handlers

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        print("HandleAdLoaded event received");
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: "
                            + args.Message);
        // A failed load starts a new banner request at once, with no delay or retry limit.
        RequestBanner();
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        print("HandleAdLeavingApplication event received");
    }

    #endregion

    #region Interstitial

    public void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // Create an interstitial.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpening;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // With no ad loaded after a failed load, this requests one for the next show.
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else if (!interstitialLoaded)
        {
            RequestInterstitial();
        }

        Debug.Log("ShowInterstitial() Called");
    }

    public void DestroyInterstitial()
    {
        interstitial.Destroy();
    }

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received.");
        // Set on load and cleared only by a failed load.
        interstitialLoaded = true;
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: "
                            + args.Message);
        interstitialLoaded = false;
        // The failed ad is destroyed. ShowInterstitial requests the next one.
        DestroyInterstitial();
    }

    public void HandleInterstitialOpening(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialOpening event received");
    }

    public void HandleInterstitialClosed(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialClosed event received");
        // A shown interstitial is spent, so it is destroyed and a new one is requested for the
        // next show.
        DestroyInterstitial();
        RequestInterstitial();
        // Set only after a close and never reset in this class.
        interstitialShowed = true;
    }

    public void HandleInterstitialLeftApplication(object sender, System.EventArgs args)
    {
        Debug.Log("HandleInterstitialLeftApplication event received");
    }

    #endregion
    #endregion
}
