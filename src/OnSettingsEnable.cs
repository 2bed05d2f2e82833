/*
 * Fills the settings, navigation, controls and garage panels from the saved preferences each time
 * this object is enabled, and freezes game time while it is open. The pause object's MenuEnable is
 * cached in OnEnable and used again in OnDisable, whose Disabled call unmutes audio and ramps time
 * back up from 0.02. While the panels are being filled, SetTrigger turns triggerChange off on
 * their buttons, and it is turned back on once every value is in place. The banner found for
 * members is kept in a field, so the hide in OnEnable and the show in OnDisable act on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public partial class OnSettingsEnable : MonoBehaviour {
    /// <summary>
    /// Panel roots whose toggles and sliders are set from Prefs and walked by SetTrigger.
    /// </summary>
    public GameObject settings, nav, controls, garage;
    public bool showAd = true;

    /// <summary>
    /// Guards for work done once per component lifetime, not on each enable.
    /// </summary>
    bool isStoreSet, isProfileImgSet;
    GameObject bannerAd, pause;

     void OnEnable () // Granting Settings component
    {
        if (!isStoreSet) // IAP
        {
            // Guarded by isStoreSet, so this runs only on the first enable.
            transform.Find("Iap").GetComponent<Purchaser>().Destroy();
            isStoreSet = true;
        }

        // if member, hide banner; if not member, remove ads card from menu
        if (Prefs.member)
        {
            // The banner lookup happens once and is then cached for OnDisable.
            if (bannerAd == null)
            { bannerAd = GameObject.Find("Assets/Ads").transform.Find("Banner").gameObject; }

            if (bannerAd.GetComponent<BannerAd>().isShowing)
            { bannerAd.GetComponent<BannerAd>().bannerView.Hide(); }
        }
        else
        {
            // Non-members keep the banner; only the header's RemoveAds entry is hidden.
            GameObject.Find("UI/SettingsPanel/Header/RemoveAds").gameObject.SetActive(false);
        }

        // Disable change triggers while reading settings
        SetTrigger(false, settings);
        // Setting isOn and value below happens while every SettingMenuButtons in these panels has
        // triggerChange false.
        SetTrigger(false, nav);
        SetTrigger(false, controls);
        SetTrigger(false, garage);

        pause = GameObject.Find("UI/Pause");
        pause.GetComponent<MenuEnable>().Enabled();


        // Control
        switch (Prefs.Controller)
        {
            // Controller 0 selects Button, 1 selects Tilt, and any other value selects Steering.
            case 0:
                controls.transform.Find("Controllers/Button").GetComponent<Toggle>().isOn = true;
                break;

            case 1:
                controls.transform.Find("Controllers/Tilt").GetComponent<Toggle>().isOn = true;
                break;

            default:
                controls.transform.Find("Controllers/Steering").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Gears
        switch (Prefs.Gear)
        {
            // Any gear string other than "Auto" falls back to the Manual toggle.
            case "Manual":
            default:
                controls.transform.Find("Gear/Manual").GetComponent<Toggle>().isOn = true;
                break;

            case "Auto":
                controls.transform.Find("Gear/Auto").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Sensity
        controls.transform.Find("Sensitivity/Slider").GetComponent<Slider>().value = Prefs.Sensitivity;


        // Resolution
        switch (Prefs.Resolution)
        {
            // Exact float matches: 1 selects "100", 1.5 selects "75", and every other value, 2
            // included, selects "50".
            case 1f:
                settings.transform.Find("Resolution/100").GetComponent<Toggle>().isOn = true;
                break;

            case 1.5f:
                settings.transform.Find("Resolution/75").GetComponent<Toggle>().isOn = true;
                break;

            case 2f:
            default:
                settings.transform.Find("Resolution/50").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Quality
        switch (Prefs.Quality)
        {
            // Unknown quality strings fall back to Low.
            case "High":
                settings.transform.Find("Graphics/High").GetComponent<Toggle>().isOn = true;
                break;

            case "Medium":
                settings.transform.Find("Graphics/Medium").GetComponent<Toggle>().isOn = true;
                break;

            case "Low":
            default:
                settings.transform.Find("Graphics/Low").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Shadows
        switch (Prefs.Shadows)
        {
            case "On":
                settings.transform.Find("Shadows/On").GetComponent<Toggle>().isOn = true;
                break;

            // Unknown shadow strings fall back to Off.
            case "Off":
            default:
                settings.transform.Find("Shadows/Off").GetComponent<Toggle>().isOn = true;
                break;
        }

        // Audio
        settings.transform.Find("Sound/Slider").GetComponent<Slider>().value = Prefs.Audio;

        // Image Effects
        settings.transform.Find("ImageEffects/" + ((Prefs.ColorGrading) ? "On" : "Off")).GetComponent<Toggle>().isOn = true;
        // The child name is built from the bool, so Bloom true picks "Bloom/On".
        settings.transform.Find("Bloom/" + ((Prefs.Bloom) ? "On" : "Off")).GetComponent<Toggle>().isOn = true;

        // set current jobs
        nav.GetComponent<JobList>().SetCurrentJobMenu(); // Refresh current job list to match the expiring time

        // set current truck
        garage.transform.Find("Garage").GetComponent<TruckList>().SetNavTruck(Prefs.CurrentTruck);

        // Stop game time & set profile info
        Time.timeScale = 0f;
        // Both are zeroed here; MenuEnable.Disabled sets them to 0.02 and 0.0004 before
        // FadeTimeScale ramps them back.
        Time.fixedDeltaTime = 0f;
        nav.transform.Find("Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        nav.transform.Find("Panel/Profile/Panel/Experience").GetComponent<Text>().text = Prefs.Level.ToString(); // users's level
        nav.transform.Find("Panel/Header/Name").GetComponent<Text>().text = Prefs.Player; // id's name
        // The float cast keeps the division from truncating: Xp 150 with XpToLevelUp 600 fills the
        // ring to 0.25.
        nav.transform.Find("Panel/Profile/Panel/Logo/Ring").GetComponent<Image>().fillAmount = (float)Prefs.Xp / Prefs.XpToLevelUp; // Exp Ring
        SetTrigger(true, settings);
        SetTrigger(true, nav);
        SetTrigger(true, controls);
        SetTrigger(true, garage);
        // The list is refreshed only after triggers are back on, and only if the garage panel is
        // showing.
        if (garage.activeSelf) { garage.transform.Find("Garage").GetComponent<TruckList>().SetList(); }

        // Hide Transition object
        if (GameObject.Find("UI/Transition")) { GameObject.Find("UI/Transition").gameObject.SetActive(false); }

        // Profile picture
        if (Application.platform == RuntimePlatform.Android && isProfileImgSet == false && Social.localUser.authenticated && Social.localUser.image != null) // Google Play
        {
            // Set once, on Android only, when the user is authenticated and has an image.
            nav.transform.Find("Panel/Profile/Panel/Logo/Mask/Logo").GetComponent<RawImage>().texture = Social.localUser.image;
            isProfileImgSet = true;
        }

        // Garbage cleaning
        Resources.UnloadUnusedAssets();
        // Passing true also unloads objects already loaded from the bundles.
        AssetBundle.UnloadAllAssetBundles(true);
    }

    /// <summary>
    /// Only direct children and their children are searched, so deeper buttons keep their
    /// triggerChange.
    /// </summary>
    void SetTrigger(bool trigger, GameObject item)
    {
        foreach (Transform i in item.transform)
        {
            foreach (Transform s in i.transform)
            {
                if (s.GetComponent<SettingMenuButtons>()) { s.GetComponent<SettingMenuButtons>().triggerChange = trigger; }
            }
        }
    }


    void OnDisable()
    {
       pause.GetComponent<MenuEnable>().Disabled();

        // The banner is shown again only for members whose cached banner still reports isShowing,
        // and only if showAd is set.
        if (showAd && Prefs.member && bannerAd != null && bannerAd.GetComponent<BannerAd>().isShowing) // Re-showing advertise
        { bannerAd.GetComponent<BannerAd>().bannerView.Show(); } 
    }

}
