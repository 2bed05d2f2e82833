/*
 * Loads and shows a rewarded video through the SDK's single RewardBasedVideoAd instance, and when
 * the user earns the reward, it grants the in-game service chosen by the type string. Each request
 * attaches the handlers again. Closing the video requests the next one, and ShowAd calls the
 * failure handler and makes a new request when nothing is loaded. The failure handler labels the
 * matching button "Video Error" and disables it.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;
using UnityEngine.UI;

public partial class RewardedAdsManager : MonoBehaviour
{
    public string AndroidAdUnitID, IosAdUnitID;
    /// <summary>
    /// Sets which reward RewardUser grants and which button OnAdFailedToLoad disables; any value
    /// other than the six compared below does nothing in either method.
    /// </summary>
    public string type;
    RewardBasedVideoAd rewardBasedVideo;

    public void Start()
    {
        // Every manager gets this same instance, so each manager's handlers fire for the one
        // video, each acting on its own type.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        RequestRewardedVideo();
    }

    private void RequestRewardedVideo()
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

        AdRequest request = new AdRequest.Builder()
           .AddTestDevice("D809C6E74375DE762D047750A5D8A1F9")
           .Build();

        rewardBasedVideo.LoadAd(request, adUnitId);
        // Removing before adding keeps a single subscription per handler, since this runs again
        // after every close and every failed show.
        rewardBasedVideo.OnAdRewarded -= RewardUser;
        rewardBasedVideo.OnAdClosed -= OnClosed;
        rewardBasedVideo.OnAdFailedToLoad -= OnAdFailedToLoad;
        rewardBasedVideo.OnAdRewarded += RewardUser;
        rewardBasedVideo.OnAdClosed += OnClosed;
        rewardBasedVideo.OnAdFailedToLoad += OnAdFailedToLoad;
    }

    public void ShowAd()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            // EventArgs.Empty is passed because the handler ignores its arguments; only type
            // decides which button is disabled.
            OnAdFailedToLoad(this, EventArgs.Empty);
            RequestRewardedVideo();
        }
    }

    public void RewardUser(object sender, Reward args)
    {
        if(type == "Rescue")
        {
            // GameObject.Find only returns active objects, so these path lookups need the named UI
            // to be active when the reward arrives.
            GameObject.Find("UI/RescueMenu").GetComponent<RescueTruck>().Rescue(true);
        }
        else if(type == "Repair")
        {
            FindObjectOfType<RepairAndGas>().Repair(true);
        }

        else if (type == "Gas")
        {
            FindObjectOfType<RepairAndGas>().Gas(true);
        }
        else if (type == "GasService")
        {
            FindObjectOfType<DashboardButtons>().GasService(true,0);
        }
        else if (type == "RepairService")
        {
            FindObjectOfType<DashboardButtons>().RepairService(true,0);
        }
        else if (type == "GetJob")
        {
            GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().GetJobFromAd(false);
        }
    }

    public void OnClosed(object sender, EventArgs args)
    {
        // Requests the next video after every close, whether or not a reward was earned.
        RequestRewardedVideo();
    }

    public void OnAdFailedToLoad(object sender, EventArgs args)
    {
        if (type == "Rescue")
        {
            // Once disabled here, the button is not enabled again anywhere in this class, even
            // after a later load succeeds.
            GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<Text>().text = "Video Error";
            GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().interactable = false;
        }
        else if (type == "Repair" || type == "Gas" || type == "GasService" || type == "RepairService")
        {
            GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Video Error";
            GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<Button>().interactable = false;
        }
        else if (type == "GetJob")
        {
            GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad/Text").GetComponent<Text>().text = "Video Error";
            GameObject.Find("UI/SettingsPanel/Navigation/Jobs/Warn/NotOk/Ad").GetComponent<Button>().interactable = false;
        }
    }

    void OnDisable()
    {
        // Drops this manager's handlers from the shared video, so a gone manager grants nothing.
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdRewarded -= RewardUser;
            rewardBasedVideo.OnAdClosed -= OnClosed;
            rewardBasedVideo.OnAdFailedToLoad -= OnAdFailedToLoad;
        }
    }
}
