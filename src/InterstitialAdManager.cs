/*
 * Shows a full-screen interstitial ad on every second counted map load, then brings time and audio
 * back to normal. MapLoaded counts loads and ignores further calls for three seconds after each
 * counted one. ShowAd shows the LoadingMap panel, mutes audio and slows time to 0.02, then waits
 * two real seconds before showing the ad. Closing the ad hides the panel, destroys the ad,
 * requests a new one, restores volume and ramps timeScale back up.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;

public partial class InterstitialAdManager : MonoBehaviour
{
    public string AndroidAdUnitID, IosAdUnitID;
    InterstitialAd interstitial;
    bool isEditor;
    bool increaseLoad = true;
    int loadMapTime;

    void Start()
    {
        RequestInterstitial();

        if (Application.isEditor)
        {
            isEditor = true;
        }
    }

    //load logic
    public void MapLoaded()
    {
        // While increaseLoad is false, calls are dropped, so several MapLoaded calls within three
        // seconds count as one.
        if (increaseLoad)
        {
            loadMapTime++;

            // The first counted load sets the count to 1; the second sets it to 2, which resets it
            // to 0 and asks for an ad.
            if (loadMapTime == 2)
            {
                loadMapTime = 0;
                ShowAd(true);
            }

            increaseLoad = false;
            StartCoroutine(LastLoad());
        }
    }

    IEnumerator LastLoad()
    {
        yield return new WaitForSeconds(3f);
        increaseLoad = true;
    }

    void RequestInterstitial()
	{
		string adUnitId = string.Empty;
		if (Application.platform == RuntimePlatform.Android)
		{
			adUnitId = AndroidAdUnitID;
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			adUnitId = IosAdUnitID;
		}

        interstitial = new InterstitialAd (adUnitId);
		AdRequest request = new AdRequest.Builder()
			.AddTestDevice ("D809C6E74375DE762D047750A5D8A1F9")
		   	.Build();
		interstitial.LoadAd(request);

		interstitial.OnAdClosed += OnAdClosed;
		interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
	}

	public void ShowAd(bool isMapLoad)
	{
		// In the editor, or before the ad has loaded, nothing is shown; the counter has already
		// been reset, so that load's ad is skipped.
		if (isEditor || !interstitial.IsLoaded ())
			return;
		if (isMapLoad)
			GameObject.Find ("UI").transform.Find ("LoadingMap").gameObject.SetActive (true);
		AudioListener.volume = 0;
		Time.timeScale = 0.02f;
		Time.fixedDeltaTime = 0.0004f;
		StartCoroutine (ShowAdAfter ());
	}

	//ads
	IEnumerator ShowAdAfter()
	{
		// Real time is needed here because timeScale is 0.02, where a scaled two-second wait would
		// take about 100 real seconds.
		yield return StartCoroutine (WaitForRealTime (2f));
		interstitial.Show ();
	}

	public static IEnumerator WaitForRealTime(float delay)
	{
		float pauseEndTime = Time.realtimeSinceStartup + delay;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}

	}

	void OnAdClosed(object sender, EventArgs args)
	{
		GameObject.Find ("UI").transform.Find ("LoadingMap").gameObject.SetActive (false);
		// The closed ad is destroyed and a new InterstitialAd is built, and the handlers are
		// attached to that new instance.
		interstitial.Destroy ();
		RequestInterstitial ();

		Time.timeScale = 0.02f;
		Time.fixedDeltaTime = 0.0004f;

		AudioListener.volume = Prefs.Audio;

		StartCoroutine (FadeTimeScale());
	}

	void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
	}

	IEnumerator FadeTimeScale()
	{
		// Each step adds 0.04 to timeScale and 0.0008 to fixedDeltaTime, which keeps
		// fixedDeltaTime at 0.02 times timeScale; starting from 0.02, it takes 25 steps to pass 1.
		// The scaled 0.03-second wait lasts about 1.5 real seconds at first, so the ramp starts
		// slowly.
		while (Time.timeScale < 1) 
		{
			Time.timeScale += 0.04f;
			Time.fixedDeltaTime += 0.0008f;

			yield return new WaitForSeconds (0.03f);
		}

		Time.fixedDeltaTime = RCC_Settings.Instance.fixedTimeStep;
		Time.timeScale = 1f;
	}
}
