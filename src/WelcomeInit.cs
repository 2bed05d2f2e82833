/*
 * Builds the main menu around a static showcase of the player's current truck and job trailer.
 * Awake spawns both prefabs under "Bg", strips their physics, driving and audio parts, and adds
 * spin animators to some wheel models. It then applies saved paint and upgrade parts through
 * SetUpgrade, sizes the render texture and fills the profile header. Start signs in to Google Play
 * Games when needed, and OnSignIn then loads the leaderboard and, for a guest, opens the name
 * prompt whose SaveName finishes by calling SetQuality. LoadLeaderBoard fetches scores,
 * SetLeaderList builds the rows, and lastLeaderBoard stops the board toggle from fetching the
 * board already shown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GoogleMobileAds.Api;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Xml.Serialization;
using Random = UnityEngine.Random;
using UnityEngine.Purchasing;
public partial class WelcomeInit : MonoBehaviour
{
    /// <summary>
    /// Controller given to each wheel model whose name matches the lists in Awake, so those wheels
    /// turn on the otherwise static display truck and trailer.
    /// </summary>
    public RuntimeAnimatorController spin;
    /// <summary>
    /// Awake sets this to half the stored width and half of (stored height minus 240); a stored
    /// 1920x1080 gives 960x420.
    /// </summary>
    public RenderTexture rt;
    /// <summary>
    /// Template cloned once per score in SetLeaderList; when old rows are cleared, a child of the
    /// list named "User" is kept.
    /// </summary>
    public GameObject user;
    /// <summary>
    /// Sprite that marks the signed-in player's own leaderboard row.
    /// </summary>
    public Sprite selected;
    /// <summary>
    /// Display truck created in Awake; SetUpgrade reads it, so SetUpgrade must not run before Awake
    /// has assigned it.
    /// </summary>
    GameObject truck;
    /// <summary>
    /// Board currently shown, "Me" or "Top"; it starts as "Me" because both Start and OnSignIn load
    /// the player-centred board first.
    /// </summary>
    string lastLeaderBoard = "Me";

    private void Awake()
    {
        AudioListener.volume = Prefs.Audio;
        // Loads the prefab named by Prefs.CurrentTruck from Resources/Truck and parents it to Bg.
        // Each Find below expects that child path in the prefab, and a missing one throws before
        // the rest of Awake runs.
        truck = Instantiate(Resources.Load("Truck/" + Prefs.CurrentTruck), GameObject.Find("Bg").transform) as GameObject;
        // Made kinematic first because Destroy only removes the Rigidbody at the end of the frame,
        // so until then the body must not react to gravity.
        truck.GetComponent<Rigidbody>().isKinematic = true;
        Destroy(truck.transform.Find("Wheel Colliders").gameObject);
        Destroy(truck.GetComponent<RCC_CarControllerV3>());
        Destroy(truck.GetComponent<TruckDamage>());
        Destroy(truck.GetComponent<Rigidbody>());
        Destroy(truck.transform.Find("PlayerTraffic").gameObject);
        Destroy(truck.transform.Find("Chassis/Head").Find("Interior").gameObject);
        Destroy(truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());
        Destroy(truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());
        Destroy(truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());
        Destroy(truck.transform.Find("Sounds").gameObject);
        Destroy(truck.transform.Find("All Contact Particles").gameObject);
        Destroy(truck.transform.Find("All Audio Sources").gameObject);
        // Only the wheel models named FL and RL get the spin animator; the others stay still.
        foreach (Transform wheel in truck.transform.Find("Wheel Models"))
        {
            if (wheel.name == "FL" || wheel.name == "RL")
            {
                wheel.gameObject.AddComponent<Animator>();
                wheel.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
            }
        }
        // The trailer prefab follows the current job name, and an empty name falls back to the
        // "Container" trailer.
        string trailerName = Prefs.Job.Name;
        GameObject trailer = Instantiate(Resources.Load("Trailer/" + (trailerName != string.Empty ? trailerName : "Container")), GameObject.Find("Bg").transform) as GameObject;
        Destroy(trailer.transform.Find("Wheel Colliders").gameObject);
        trailer.GetComponent<Rigidbody>().isKinematic = true;
        Destroy(trailer.GetComponent<RCC_TruckTrailer>());
        Destroy(trailer.GetComponent<ConfigurableJoint>());
        Destroy(trailer.GetComponent<Rigidbody>());

        // World position of the truck's coupling point, paired below with the trailer's own
        // connect point in its local space.
        Vector3 spawnPoint = truck.transform.Find("Static/ConnectPoint").transform.position;
        Vector3 spawnOffset = trailer.transform.Find("Static/ConnectPoint").localPosition;

        // The offset is rotated by the trailer's yaw minus 180 degrees, and its height is forced
        // positive. With offset (0, -1.2, 4) and yaw 0, the rotation maps (0, 1.2, 4) to (0, 1.2,
        // -4), so the trailer sits 1.2 above and 4 behind the coupling point.
        trailer.transform.position = spawnPoint + Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0f, Mathf.Abs(spawnOffset.y), spawnOffset.z);
        // Local x and y relative to Bg are reset to zero, so only the distance along z is kept
        // from the coupling calculation and the trailer stays in line with the truck.
        trailer.transform.localPosition = new Vector3(0f, 0f, trailer.transform.localPosition.z);

        // On the trailer, only the wheels named LF, LM and LR spin.
        foreach (Transform wheel in trailer.transform.Find("Wheel Models"))
        {
            if (wheel.name == "LF" || wheel.name == "LM" || wheel.name == "LR")
            {
                wheel.gameObject.AddComponent<Animator>();
                wheel.gameObject.GetComponent<Animator>().runtimeAnimatorController = spin;
            }

        }
        // A stored width of 0 marks the first run. The current screen size is saved so later runs
        // reuse it, and default colour names are written under two sets of keys, one per listed
        // make.
        if (PlayerPrefs.GetInt("width", 0) == 0)
        {
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
            PlayerPrefs.SetString("sdm33433clrmrikelmRenault", "Yellow");
            PlayerPrefs.SetString("sdm33433clrmrikelmDaf", "Orange");
            PlayerPrefs.SetString("sdm33433clrmrikelmIveco", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelmVolvo", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelmFord", "Green");
            PlayerPrefs.SetString("sdm33433clrmrikelmMercedes", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelmScania", "Blue");

            PlayerPrefs.SetString("sdm33433clrmrikelbmRenault", "Yellow");
            PlayerPrefs.SetString("sdm33433clrmrikelbmDaf", "Orange");
            PlayerPrefs.SetString("sdm33433clrmrikelbmIveco", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelbmVolvo", "Red");
            PlayerPrefs.SetString("sdm33433clrmrikelbmFord", "Green");
            PlayerPrefs.SetString("sdm33433clrmrikelbmMercedes", "Grey");
            PlayerPrefs.SetString("sdm33433clrmrikelbmScania", "Blue");
        }
        // Later runs reuse the first run's resolution in fullscreen, even if the screen now
        // reports another size.
        Screen.SetResolution(PlayerPrefs.GetInt("width"), PlayerPrefs.GetInt("height"), true);
        rt.width = (int)(PlayerPrefs.GetInt("width") * 0.5f);
        rt.height = (int)((PlayerPrefs.GetInt("height")-240) * 0.5f);
        GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text = Prefs.Player;
        GameObject.Find("UI/Header/Profile/LvlVal").GetComponent<Text>().text = Prefs.Level + "";
        // GameObject.Find only finds active objects, so after the camera is turned off it is
        // looked up again through Transform.Find, which also finds inactive children. It is
        // switched back on and rendered once, and this order must be kept.
        GameObject.Find("Bg/RenderCam").GetComponent<Camera>().gameObject.SetActive(false);
        GameObject.Find("Bg").transform.Find("RenderCam").GetComponent<Camera>().gameObject.SetActive(true);
        GameObject.Find("Bg/RenderCam").GetComponent<Camera>().Render();
        // WaitForSeconds in the image coroutines and the wheel animators run on scaled time, so a
        // time scale left at 0 by another scene would freeze them.
        Time.timeScale = 1;
        
        // The physics step comes from the RCC settings asset, so the menu uses the same step as
        // driving.
        Time.fixedDeltaTime = RCC_Settings.Instance.fixedTimeStep;
        // A missing upgrade prefab or child path throws inside SetUpgrade, and catching it lets
        // the sign-in and quality setup below still run.
        try
        {
            SetUpgrade();
        }
        catch
        {

        }
        // The signing panel stays up until OnSignIn hides it, whether sign-in succeeds or fails.
        if (!Social.localUser.authenticated)
        {
            GameObject.Find("UI").transform.Find("Signing").gameObject.SetActive(true);
        }
        // Until a quality level has been chosen once, the signing panel's background Image is also
        // shown.
        if (PlayerPrefs.GetInt("IsQualitySet", 0) == 0)
        {
            GameObject.Find("UI").transform.Find("Signing").GetComponent<Image>().enabled = true;
        }
    }
    public void SetUpgrade()
    {
        string truckName = Prefs.CurrentTruck;
        // If bottom and top colours differ, the body gets its own material copy, because reading
        // .material creates an instance; "Grey" clears its detail texture. If they match, the body
        // shares the head's material, so the top colour set below shows on both.
        if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
        {
            if (Prefs.TruckBottomColor != "Grey")
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            }
            else
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }
        }
        else
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;
        }
        if (Prefs.TruckTopColor != "Grey")
        {
            // This writes to the shared material, so every renderer using it changes, including
            // the body when both colours match.
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
        }
        else
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);
        }
        // Each of the three slots works the same way. A nonzero item id clears the slot's children
        // and spawns the Resources prefab named by that id. The first placement entry matching
        // both truck name and id sets its local transform, and with no match the prefab keeps its
        // own. An id of 0 only clears the slot.
        if (Prefs.TruckMiddleItem != 0)
        {
            int id = Prefs.TruckMiddleItem;
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle").transform)
            {
                // Destroy is deferred to the end of the frame, so the old part and the new one
                // exist together until then.
                Destroy(child.gameObject);
            }
            GameObject part = Instantiate(Resources.Load("Truck/Upgrade/Middle/" + id), truck.transform.Find("Chassis/Upgrade/Middle").transform) as GameObject;
            // For truck "A" and item 3, the first entry with truck "A" and item 3 is used, and
            // break ignores any later duplicates.
            foreach (var placement in Custom.MiddleItemsPos)
            {
                if (placement.truck == truckName && id == placement.item)
                {
                    part.transform.localPosition = placement.pos;
                    part.transform.localRotation = Quaternion.Euler(placement.rot);
                    part.transform.localScale = placement.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle").transform)
            {
                Destroy(child.gameObject);
            }
        }
        if (Prefs.TruckBottomItem != 0)
        {
            int id = Prefs.TruckBottomItem;
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
            {
                Destroy(child.gameObject);
            }
            GameObject part = Instantiate(Resources.Load("Truck/Upgrade/Bottom/" + id), truck.transform.Find("Chassis/Upgrade/Bottom").transform) as GameObject;
            foreach (var placement in Custom.BottomItemsPos)
            {
                if (placement.truck == truckName && id == placement.item)
                {
                    part.transform.localPosition = placement.pos;
                    part.transform.localRotation = Quaternion.Euler(placement.rot);
                    part.transform.localScale = placement.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
            {
                Destroy(child.gameObject);
            }
        }
        // Top parts hang under the head rather than the chassis, so they follow the head model.
        if (Prefs.TruckTopItem != 0)
        {
            int id = Prefs.TruckTopItem;
            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
            {
                Destroy(child.gameObject);
            }
            GameObject part = Instantiate(Resources.Load("Truck/Upgrade/Top/" + id), truck.transform.Find("Chassis/Head/Upgrade/Top").transform) as GameObject;
            foreach (var placement in Custom.TopItemsPos)
            {
                if (placement.truck == truckName && id == placement.item)
                {
                    part.transform.localPosition = placement.pos;
                    part.transform.localRotation = Quaternion.Euler(placement.rot);
                    part.transform.localScale = placement.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void SetQuality()
    {
        // On the first run the device score picks bloom, colour grading, shadows and "qlty", and
        // the chosen level is ticked in the Quality panel. Both flags are then set, so neither
        // branch runs again.
        if (PlayerPrefs.GetInt("IsQualitySet", 0) == 0)
        {
            // If the DeviceRating component or a UI path is missing, the throw skips setting
            // IsQualitySet, so the next call tries this branch again.
            try
            {
                transform.GetComponent<eageramoeba.DeviceRating.DeviceRating>().DetectScore();
                float score = transform.GetComponent<eageramoeba.DeviceRating.DeviceRating>().totalScore;
                // Scores up to 12 are Low, above 12 and below 16 are Medium, and 16 or more are
                // High.
                if (score <= 12)
                {
                    Prefs.Bloom = false;
                    Prefs.ColorGrading = false;
                    GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().enabled = false;
                    Prefs.Quality = "Low";
                    PlayerPrefs.SetInt("qlty", 0);
                    Prefs.Shadows = "Off";
                    GameObject.Find("UI").transform.Find("Quality/Bg/Low/Green").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<UnityEngine.UI.Text>().text = "Quality set to low by your device score.";
                }
                else if (score >= 12 && score < 16)
                {
                    Prefs.Bloom = true;
                    Prefs.ColorGrading = true;
                    PlayerPrefs.SetInt("qlty", 1);
                    GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().enabled = true;
                    Prefs.Quality = "Medium";
                    Prefs.Shadows = "Off";
                    GameObject.Find("UI").transform.Find("Quality/Bg/Medium/Green").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<UnityEngine.UI.Text>().text = "Quality set to medium by your device score.";
                }
                else if (score >= 16)
                {
                    Prefs.Bloom = true;
                    Prefs.ColorGrading = true;
                    GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().enabled = true;
                    Prefs.Quality = "High";
                    Prefs.Shadows = "On";
                    GameObject.Find("UI").transform.Find("Quality/Bg/High/Green").gameObject.SetActive(true);
                    GameObject.Find("UI").transform.Find("Quality/Bg/Text").GetComponent<UnityEngine.UI.Text>().text = "Quality set to high by your device score.";
                    PlayerPrefs.SetInt("qlty", 2);
                }
                GameObject.Find("UI").transform.Find("Quality").gameObject.SetActive(true);
                PlayerPrefs.SetInt("IsQualitySet", 1);
                PlayerPrefs.SetInt("IsQualitySet1", 1);
                // Off Android, "qlty" is forced to 2 whatever the score, while Prefs.Quality keeps
                // the detected level.
                if (Application.platform != RuntimePlatform.Android)
                {
                    PlayerPrefs.SetInt("qlty", 2);
                }
            }
            catch
            {

            }
        }
        else if (PlayerPrefs.GetInt("IsQualitySet1", 0) == 0)
        {
            // This branch runs when IsQualitySet is already set but IsQualitySet1 is not. It only
            // recomputes "qlty" and turns bloom on when colour grading is on, leaving the panel
            // and the other settings alone.
            transform.GetComponent<eageramoeba.DeviceRating.DeviceRating>().DetectScore();
            float score = transform.GetComponent<eageramoeba.DeviceRating.DeviceRating>().totalScore;
            if (score <= 12)
            {
                PlayerPrefs.SetInt("qlty", 0);
            }
            else if (score >= 12 && score < 16)
            {
                PlayerPrefs.SetInt("qlty", 1);
            }
            else if (score >= 16)
            {
                PlayerPrefs.SetInt("qlty", 2);
            }
            if (Prefs.ColorGrading)
            {
                Prefs.Bloom = true;
            }
            PlayerPrefs.SetInt("IsQualitySet1", 1);
        }
        // Every call ends by copying the colour grading and bloom flags onto the post-processing
        // profile, including calls where both flags were already set.
        if (Prefs.ColorGrading)
        {
            GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile.colorGrading.enabled = true;
        }
        else
        {
            GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile.colorGrading.enabled = false;
        }
        if (Prefs.Bloom)
        {
            GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile.bloom.enabled = true;
        }
        else
        {
            GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile.bloom.enabled = false;
        }
    }
    void Start()
    {
        // When not yet authenticated, Play Games is configured and activated before Authenticate,
        // which reports back through OnSignIn. Otherwise the board and, on Android, the avatar
        // load at once.
        if (!Social.localUser.authenticated)
        {
            GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder().Build();
            GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(OnSignIn);
        }
        else
        {
            LoadLeaderBoard("Me");
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(LoadImage());
            }
        }
        // Guests skip SetQuality here; SaveName calls it once a name has been entered.
        if (Prefs.Player != "Guest")
        {
            SetQuality();
        }
    }

    public void ChangeLeaderBoard(string leader)
    {
        // The board is chosen from the Me toggle's state rather than from the argument, and it
        // returns early when that board is already shown, so repeated toggle events don't fetch
        // again.
        if (GameObject.Find("UI/LeaderBoard/Show/Me").GetComponent<Toggle>().isOn)
        {
            if (lastLeaderBoard == "Me")
            {
                return;
            }
            else
            {
                LoadLeaderBoard("Me");
                lastLeaderBoard = "Me";
            }
        }
        else
        {
            if (lastLeaderBoard == "Top")
            {
                return;
            }
            else
            {
                LoadLeaderBoard("Top");
                lastLeaderBoard = "Top";
            }
        }
    }
    void LoadLeaderBoard(string type)
    {
        // The spinner is shown first. Each failure path hides it and shows Error, and on success
        // SetLeaderList hides it.
        GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(true);
        if (!Social.localUser.authenticated)
        {
            GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
            GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(true);
            return;
        }
        GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(false);
        // Old rows are removed before the fetch. Because Destroy is deferred, iterating the
        // children while destroying them is fine.
        foreach (Transform row in GameObject.Find("UI/LeaderBoard/Users").transform)
        {
            if (row.name != "User")
            {
                Destroy(row.gameObject);
            }
        }
        // The local id is read before the async call so the callback can mark the player's own
        // row.
        string userId = Social.localUser.id;
        // "Me" asks for seven public all-time scores centred on the player, and any other type
        // asks for the weekly top seven.
        GooglePlayGames.PlayGamesPlatform.Instance.LoadScores("LEADERBOARD_DISTANCE_ID", type == "Me" ? GooglePlayGames.BasicApi.LeaderboardStart.PlayerCentered : GooglePlayGames.BasicApi.LeaderboardStart.TopScores, 7, GooglePlayGames.BasicApi.LeaderboardCollection.Public, type == "Me" ? GooglePlayGames.BasicApi.LeaderboardTimeSpan.AllTime : GooglePlayGames.BasicApi.LeaderboardTimeSpan.Weekly, (data) =>
        {
            if (data == null)
            {
                GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
                GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(true);
                return;
            }
            if (data.Valid)
            {
                // User ids are gathered in score order so all profiles can be fetched in one
                // LoadUsers call.
                List<string> userIds = new List<string>();
                foreach (var score in data.Scores)
                {
                    userIds.Add(score.userID);
                }
                SetLeaderList(userIds, data.Scores, userId);
            }
            else
            {
                GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
                GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(true);
            }
        });
    }
    void SetLeaderList(List<string> userIds, IScore[] scores, string userId)
    {
        // The list height minus 70 is split into seven rows, and each row sits 10 below the
        // previous one. For a height of 560, rows are 70 high, the first is centred at y = -35 and
        // the next at -115.
        float listHeight = (GameObject.Find("UI/LeaderBoard/Users").GetComponent<RectTransform>().rect.height) - 70;
        float rowHeight = listHeight / 7;
        float y = -(rowHeight / 2);
        // The spinner is hidden once the users have arrived and the rows are built.
        Social.LoadUsers(userIds.ToArray(), (users) =>
        {
            // rank only counts built rows; once seven are built the loop stops, whatever the score
            // ranks are.
            int rank = 1;
            foreach (var score in scores)
            {
                string userName = string.Empty;
                GameObject user = Instantiate(this.user, GameObject.Find("UI/LeaderBoard/Users").transform);
                user.GetComponent<RectTransform>().sizeDelta = new Vector2(450, rowHeight);
                // Scores are matched to profiles by id. If no profile matches, the row shows an
                // empty name and no picture.
                foreach (var u in users)
                {
                    if (u.id == score.userID)
                    {
                        userName = u.userName;
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            StartCoroutine(LoadImageLeaderBoard(u, user.transform.Find("Img").GetComponent<RawImage>()));
                        }
                    }
                }
                user.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
                int r = score.rank;
                user.transform.Find("Rank/Text").GetComponent<Text>().text = r.ToString();
                // Ranks of two or more digits get a smaller font so they fit the badge.
                if (r > 9)
                {
                    user.transform.Find("Rank/Text").GetComponent<Text>().fontSize = 15;
                }
                user.transform.Find("Distance").GetComponent<Text>().text = "Distance Driven : <color=#22D800FF>" + TsTools.NumberStr(score.value) + " KM</color>";
                user.transform.Find("UserName").GetComponent<Text>().text = userName;
                // The player's own row gets the selected sprite, white names and rank, and a black
                // distance line.
                if (userId == score.userID)
                {
                    user.GetComponent<Image>().sprite = selected;
                    user.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                    user.transform.Find("Distance").GetComponent<Text>().text = "Distance Driven : <color=#ffffff>" + TsTools.NumberStr(score.value) + " KM</color>";
                    user.transform.Find("Distance").GetComponent<Text>().color = new Color32(0, 0, 0, 255);
                    user.transform.Find("UserName").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
                    user.transform.Find("Rank/Text").GetComponent<Text>().color = new Color32(255, 255, 255, 255);

                }
                user.SetActive(true);
                y -= (rowHeight + 10);
                rank++;
                if (rank >= 8)
                {
                    break;
                }
            }
            // The spinner is hidden only inside the LoadUsers callback, after all rows exist.
            GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
        });
    }
    IEnumerator LoadImage()
    {
        // The avatar may arrive after sign-in, so it is polled every 2 seconds for up to 10 tries,
        // about 20 seconds. Polling stops at the first non-null image, and the first check comes
        // after 2 seconds.
        bool show = false;
        int tryCount = 0;
        while (!show)
        {
            yield return new WaitForSeconds(2);
            tryCount++;
            if (Social.localUser.image != null)
            {
                GameObject.Find("UI/Header/Profile/Image/Mask/Img").GetComponent<RawImage>().texture = Social.localUser.image;
                show = true;
            }
            if (tryCount >= 10)
            {
                show = true;
            }
        }
    }
    IEnumerator LoadImageLeaderBoard(IUserProfile u, RawImage image)
    {
        // Same polling as LoadImage, but for one leaderboard row's profile picture.
        bool show = false;
        int tryCount = 0;
        while (!show)
        {
            yield return new WaitForSeconds(2);
            tryCount++;
            if (u.image != null)
            {
                image.texture = u.image;
                show = true;
            }
            if (tryCount >= 10)
            {
                show = true;
            }
        }
    }

    void OnSignIn(bool success)
    {
        string name = string.Empty;
        // On success the account name is kept to prefill the prompt, the avatar is polled on
        // Android and the player-centred board is loaded. On failure the board shows Error.
        if (success)
        {
            name = Social.localUser.userName;
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(LoadImage());
            }
            LoadLeaderBoard("Me");
        }
        else
        {
            GameObject.Find("UI/LeaderBoard").transform.Find("Loading").gameObject.SetActive(false);
            GameObject.Find("UI/LeaderBoard").transform.Find("Error").gameObject.SetActive(true);
        }
        // A guest gets the name prompt, prefilled with the account name when sign-in gave one and
        // focused for typing.
        if (Prefs.Player == "Guest")
        {
            GameObject.Find("UI").transform.Find("EnterName").gameObject.SetActive(true);
            if (name != string.Empty)
            {
                GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().text = name;
            }
            GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().Select();
            GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().ActivateInputField();
        }
        else
        {
            name = Prefs.Player;
        }
        // The signing panel is hidden after both success and failure.
        GameObject.Find("UI").transform.Find("Signing").gameObject.SetActive(false);
    }

    public void SaveName()
    {
        // Whatever text is in the field becomes the player name, then the header is refreshed.
        Prefs.Player = GameObject.Find("UI/EnterName/Bg/InputField").GetComponent<InputField>().text;
        GameObject.Find("UI/EnterName").SetActive(false);
        GameObject.Find("UI/Header/Profile/Name").GetComponent<Text>().text = Prefs.Player;
        // This is the guest's route into SetQuality, which Start skipped.
        SetQuality();
    }

    public void Play()
    {
        // Switches to the scene named "Game", replacing this menu.
        SceneManager.LoadScene("Game");
    }
}
