using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    private string bunnerID;
    private string interstitialID;

    public string bunnerID_Android;
    public string interstitialID_Android;

    public string bunnerID_IOS;

    public string interstitialID_IOS;


    InterstitialAd interstitial;
    BannerView bannerView;
    public static AdManager Instance { get; set; }
    public string zoneId;

    void Start()
    {

        bunnerID = bunnerID_Android;
        interstitialID = interstitialID_Android;
        Instance = this;
        // Survives scene loads. Instance is set only in Start, so anything reading it earlier gets
        // null.
        DontDestroyOnLoad(gameObject);

        RequestBanner();
        RequestInterstitial();
    }

    private void RequestBanner()
    {
        // Each call destroys the last banner and builds a new one. Closing it calls RequestBanner
        // again right away; failing to load calls it after half a minute.
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        bannerView = new BannerView(bunnerID, AdSize.Banner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);

        // Provide event handlers
        bannerView.OnAdClosed += OnAdClosed;
        bannerView.OnAdFailedToLoad += OnBannerFailedToLoad;
    }

    private void OnAdClosed(object sender, System.EventArgs args)
    {
        RequestBanner();
    }

    private void OnBannerFailedToLoad(object sender, System.EventArgs args)
    {
        Invoke("RequestBanner", 30f);
    }

    public void RequestInterstitial()
    {
        // Each call destroys the last interstitial, then creates and loads a fresh one. Closing it
        // requests the next one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdClosed += HandleOnAdClosedInter;
    }


    /// <summary>
    /// The ad is shown from OnAdLoaded of the newly requested interstitial, so if that load fails
    /// nothing is shown.
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log("ShowInterstitial");
        RequestInterstitial();
        interstitial.OnAdLoaded += ShowAdIfItLoaded;
    }

    private void ShowAdIfItLoaded(object sender, System.EventArgs args)
    {
        interstitial.Show();
    }

    private void HandleOnAdClosedInter(object sender, System.EventArgs args)
    {
        RequestInterstitial();
    }


    public void ShowAdVideo()
    {
        Debug.Log("ShowAdVideo");

        // An empty zoneId is normalised to null.
        if (string.IsNullOrEmpty(zoneId))
        {
            zoneId = null;
        }
        Advertisement.Show(zoneId);
    }
}
