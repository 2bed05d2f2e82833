/*
 * Shows a banner ad on a repeating timer: a coroutine ticks once per second, requests a banner
 * once showAfter seconds pass, and destroys it after showTime more seconds. Requesting a banner
 * stops the coroutine. The ad's load-success or load-failure callback restarts it, so the timer
 * pauses while an ad loads.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections;
using System;

public partial class BannerAd : MonoBehaviour
{
    public string AndroidAdUnitID, IosAdUnitID;
    public bool SetCustomSize;
    public int width, height;
    /// <summary>
    /// Both values count coroutine ticks, and each tick is one second.
    /// </summary>
    public int showTime, showAfter;
    public bool isShowing;
    public BannerView bannerView;
    /// <summary>
    /// isRequested blocks a second request while a banner is up. isCorotineActive tells the
    /// callbacks whether the timer must be restarted.
    /// </summary>
    bool isCorotineActive, isRequested;
    int timer;
    WaitForSeconds shortWait = new WaitForSeconds(1f);

    void Start()
    {
        isCorotineActive = true;
        StartCoroutine(BannerUpdate());
    }

    private IEnumerator BannerUpdate()
    {
        while (isCorotineActive)
        {
            if (isShowing)
            {
                if (timer >= showTime)
                {
                    timer = 0;
                    isShowing = false;
                    isRequested = false;
                    if (bannerView != null)
                    {
                        bannerView.Destroy();
                    }
                }
            }
            else
            {
                if (timer >= showAfter && !isRequested)
                {
                    isRequested = true;
                    isShowing = true;
                    // Later gaps use 77 seconds instead of the inspector value. With showTime 30,
                    // a banner lasts about 30 seconds after loading, and the next one is requested
                    // about 77 seconds after it is destroyed.
                    showAfter = 77;
                    timer = 0;
                    RequestBanner();
                }
            }
            timer++;
            yield return shortWait;
        }
    }

    private void RequestBanner()
    {
        try
        {

            isCorotineActive = false;
            StopAllCoroutines();


            // On platforms other than Android and iOS, the ID stays empty.
            string adUnitId = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                adUnitId = AndroidAdUnitID;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                adUnitId = IosAdUnitID;
            }


            AdSize CustomSizeSelection = AdSize.Banner;

            // width and height are used only when this is set.
            if (SetCustomSize)
            {
                CustomSizeSelection = new AdSize(width, height);
            }


            bannerView = new BannerView(adUnitId, CustomSizeSelection, AdPosition.Top);


            AdRequest request = new AdRequest.Builder().AddTestDevice("D809C6E74375DE762D047750A5D8A1F9").Build();

            // Load the banner with the request.
            bannerView.LoadAd(request);

            // Register for ad events.
            bannerView.OnAdFailedToLoad += OnAdFailed;
            bannerView.OnAdLoaded += OnAdLoaded;
        }
        catch
        {
        }
    }

    void OnAdLoaded(object sender, EventArgs args)
    {

        // The flag check keeps a repeated callback from starting a second timer loop.
        if (!isCorotineActive)
        {
            StopAllCoroutines();
            isCorotineActive = true;
            StartCoroutine(BannerUpdate());
        }
    }

    void OnAdFailed(object sender, EventArgs args)
    {
        if (!isCorotineActive)
        {
            StopAllCoroutines();
            isCorotineActive = true;
            StartCoroutine(BannerUpdate());
        }
    }

    void OnDisable()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
    }
}
