/*
 * Sets up a driving session and runs its presentation while the player drives. Awake restores
 * saved state: the time of day, the selected truck with its paint and upgrade parts, its last or
 * spawn pose, and any job trailer. Start applies resolution and settings, builds navigation for an
 * active job, and then either plays the start-engine intro or enables the camera controller at
 * once. Update fades the black overlay once isMapSet is set and drives the intro camera, while
 * coroutines track route progress every three seconds and refresh reflections and exposure every
 * second. SaveGame writes time, pose, route progress and fuel back to Prefs, and the next load
 * reads them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Generator;
using FluffyUnderware.Curvy.Generator.Modules;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;
using System;
using System.Xml.Serialization;
using System.IO;
using GoogleMobileAds.Api;

public partial class Init : MonoBehaviour
{
    /// <summary>
    /// When true, Awake selects the mobile controller type on every platform and skips the
    /// start-engine intro.
    /// </summary>
    public bool setMobileButtons;
    /// <summary>
    /// When true and a non-zero position was saved, the truck's pose and the hitched trailer's
    /// rotation come from Prefs rather than from the spawn point.
    /// </summary>
    public bool RememberPosition;
    public TOD_Sky sky;
    /// <summary>
    /// Route completion from 0 to 100, recomputed by CalculateLeftLength and reset to 0 by
    /// FinishJob.
    /// </summary>
    public float navPercent;

    VehicleCameraController vcc;
    GameObject truck;
    Transform trailerTransform;
    Transform _navPath;
    Text KMLeft, KMLeftInside;
    Image NavPercImage;
    Material interior, wheel;
    PostProcessingBehaviour behaviour;
    ColorGradingModel.Settings cgm;

    /// <summary>
    /// Route segments the truck has already reached, keyed by spline child name. SaveGame
    /// serializes them, and CalculateNavigationLength rebuilds them on the next load.
    /// </summary>
    List<NavPercentage> navperc = new List<NavPercentage>();
    /// <summary>
    /// Copy of Prefs.NavPercentage taken in Awake. It is parsed only after the route length has
    /// been measured.
    /// </summary>
    string savedPercentage;
    /// <summary>
    /// While false, the CalculateLeftLength loop exits at its next check.
    /// </summary>
    bool _calculatePerc;
    /// <summary>
    /// Job distance in km, summed spline length of the route, and the length driven at the last
    /// update.
    /// </summary>
    float _percTotatlKm, _navPercTotalLength, _navPercFinishedLength;

    /// <summary>
    /// isInside selects which km label gets updated. startAnimate enables the intro. isMapSet lets
    /// Update start fading. isEngineStarted is set when ShakeMotor ends, and isCamActivated when
    /// the intro camera hands over to the controller.
    /// </summary>
    bool isInside, isInterior, startAnimate, isMapSet, isLoaded, isEngineStarted, isCamActivated, isTrailer;
    /// <summary>
    /// daySet and nightSet latch once exposure reaches its day or night end, which stops the
    /// exposure ramp. isEnabled mirrors whether the sun light is on.
    /// </summary>
    bool isColorGradingOn, isBloomOn, daySet, nightSet, isEnabled = true;
    /// <summary>
    /// Alpha of the transition overlay. It starts opaque.
    /// </summary>
    float overlayAlpha = 1f;
    float followSpeed, exposure, lastLerpValue;
    Vector3 animateTo;
    /// <summary>
    /// One-second yield shared by CalculateNavigationLength and UpdateReflectionIntensity.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(1f);

    GameObject Transition;

    void Awake()
    {
        // Caps rendering at 60 frames per second.
        Application.targetFrameRate = 60;

        //First Run
        if (Prefs.FirstRun)
        {
            // On the first run, two default items are marked as bought, and the tutorial is
            // created under UI and greets the player by name. Clearing the flag keeps this to a
            // single run.
            Prefs.SetTruckBought("Renault");
            Prefs.SetTruckBought("CurtainSide");
            Instantiate(Resources.Load("Tutorial"), GameObject.Find("UI").transform);
            GameObject.Find("UI").transform.Find("Tutorial(Clone)/Start/Page1/Shadow/Welcome").GetComponent<Text>().text = "Welcome " + Prefs.Player;
            Prefs.FirstRun = false;
        }

        // The fuel gauge fill is the fuel value itself. SaveGame reads it back from this same
        // Image.
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = Prefs.Fuel;

        // The overlay starts visible so the scene opens black. Update fades it out and destroys
        // it.
        Transition = GameObject.Find("UI").transform.Find("Transition").gameObject;
        Transition.SetActive(true);

        //Set Map Object Active
        foreach (Transform item in GameObject.Find("Map").transform)
        {
            // GameObject.Find returns only active objects, so these Map children and cities stay
            // active from here until Start, where the same set is deactivated again.
            if (item.name != "Cities" && item.name != "LoadMap")
                item.gameObject.SetActive(true);
        }
        //Set Cities
        foreach (Transform item in GameObject.Find("Map/Cities").transform)
            item.gameObject.SetActive(true);



        sky = FindObjectOfType<TOD_Sky>();
        vcc = GetComponent<VehicleCameraController>();

        // A stored time of 0 means no saved clock, so the sky starts at noon of the current date.
        if (Prefs.Time == 0)
            Prefs.Time = new System.DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0).Ticks;

        sky.Cycle.Ticks = Prefs.Time;
        savedPercentage = Prefs.NavPercentage;

        // instantiate truck
        if (setMobileButtons)
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Keyboard;
        else
        {
            // A built player without setMobileButtons uses mobile controls and the start-engine
            // intro. The editor gets the keyboard and no intro.
            startAnimate = true;
            RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }

        string LoadedTruck = Prefs.CurrentTruck;
        // The truck prefab comes from Resources under "Truck/<name>" and is parented to the Truck
        // root. Renaming the clone lets later lookups use the path "Truck/<name>/...".
        truck = (GameObject)Instantiate(Resources.Load("Truck/" + LoadedTruck), GameObject.Find("Truck").transform);
        truck.name = LoadedTruck;
        // SetUpgrade needs the truck field assigned first.
        SetUpgrade();

        // set truck position
        if (Prefs.LastPosition != new Vector3() && RememberPosition)
        {
            // A saved position equal to the zero vector counts as "nothing saved".
            truck.transform.position = Prefs.LastPosition;
            truck.transform.rotation = Prefs.LastRotation;
        }
        else if (GameObject.FindWithTag("SpawnPoint"))
        {
            truck.transform.position = GameObject.FindWithTag("SpawnPoint").transform.position;
            truck.transform.rotation = GameObject.FindWithTag("SpawnPoint").transform.rotation;
        }

        // The traffic spawner moves from the camera onto the truck. The next line finds it by its
        // new path, which depends on the rename above, and zeroes its local offset.
        GameObject.Find("Truck/Camera/TrafficSpawner").transform.parent = truck.transform;
        GameObject.Find("Truck/" + LoadedTruck + "/TrafficSpawner").transform.localPosition = new Vector3(0, 0, 0);

        // Any exception while spawning the trailer clears the job and its hitched flag, and the
        // session starts without one.
        try
        {
            // JobID 0 means no job, so no trailer is spawned.
            if (Prefs.Job.JobID != 0)
                SpawnTrailer();
        }
        catch
        {
            Prefs.Job.JobID = 0;
            Prefs.IsTrailerContacted = false;
        }
        // Dashboard references cached here for CalculateLeftLength, FinishJob and the intro.
        KMLeft = GameObject.Find("UI/DashBoard/Nav/Text/KmLeft").GetComponent<Text>();
        KMLeftInside = GameObject.Find("UI/DashBoard/InCam/KmLeft").GetComponent<Text>();
        NavPercImage = GameObject.Find("UI/DashBoard").transform.Find("NavPercentage").GetComponent<Image>();

        // Interior and steering-wheel shared materials are cached for the emission tint in
        // _UpdateReflectionIntensity. SetTruck refreshes them after a truck change.
        interior = truck.transform.Find("Chassis/Head/Interior/Interior").GetComponent<MeshRenderer>().sharedMaterials[0];
        wheel = truck.transform.Find("Chassis/Head/Interior/Wheel").GetComponent<MeshRenderer>().sharedMaterials[0];
        // The sky is updated for the restored time before the first reflection pass reads its
        // values.
        sky.UpdateCelestials();
        _UpdateReflectionIntensity();
    }

    void Start()
    {
        // PlayerPrefs returns 0 for a missing key, so the steering wheel's default screen position
        // is stored only once.
        if (PlayerPrefs.GetFloat("steerx") == 0)
        {
            PlayerPrefs.SetFloat("steerx", GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<RectTransform>().position.x);

            PlayerPrefs.SetFloat("steery", GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<RectTransform>().position.y);

        }

        // The native screen size is stored once. SetResolution always scales from these values.
        if (PlayerPrefs.GetInt("width") == 0)
        {
            PlayerPrefs.SetInt("width", Screen.width);
            PlayerPrefs.SetInt("height", Screen.height);
        }

        // set resolution
        if (Prefs.Resolution != 1)
            SetResolution(Prefs.Resolution);

        LoadSettings();

        // The damage gauge is set only when both UI objects exist.
        if (GameObject.Find("UI") && GameObject.Find("UI/DashBoard/TruckDamage/Radial"))
            GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;

        // Reflections refresh every second from now on. The cube map is rendered once at the
        // restored truck position.
        StartCoroutine(UpdateReflectionIntensity());
        RenderCubeMap();

        // Every setup step below shares one handler, which also sets isMapSet so the fade can
        // still run.
        try
        {
            // Deactivates the same Map children and cities that Awake turned on.
            foreach (Transform item in GameObject.Find("Map").transform)
            {
                if (item.name != "Cities" && item.name != "LoadMap")
                    item.gameObject.SetActive(false);
            }
            foreach (Transform item in GameObject.Find("Map/Cities").transform)
                item.gameObject.SetActive(false);

            // A hitched trailer gets a visible route with progress tracking. A job without a
            // hitched trailer gets a hidden route, which a later SetNavigation(false, true)
            // activates.
            if (Prefs.IsTrailerContacted)
                SetNavigation(true, true);
            else
            {
                if (Prefs.Job.JobID != 0)
                    SetNavigation(true, false);
            }

            // With the intro, the controller is enabled later by Update. Without it, the
            // controller is enabled here.
            if (startAnimate)
                SetStartAnim();
            else
            {
                vcc.enabled = true;
                truck.GetComponent<RCC_CarControllerV3>().KillOrStartEngine(false);

            }

            isMapSet = true;

            // Members get the ads SDK initialized with the platform's app id plus interstitial and
            // banner objects. The rewarded-video object is activated for every player.
            if (Prefs.member)
            {
                string androidAppId = "ANDROID_ADMOB_APP_ID";
                string iosAppId = "IOS_ADMOB_APP_ID";
                string appId = string.Empty;
                if (Application.platform == RuntimePlatform.Android)
                    appId = androidAppId;
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    appId = iosAppId;
                MobileAds.Initialize(appId);
                GameObject.Find("Assets/Ads").transform.Find("Interstitial").gameObject.SetActive(true);
                GameObject.Find("Assets/Ads").transform.Find("Banner").gameObject.SetActive(true);
            }
            GameObject.Find("Assets/Ads").transform.Find("RewardedVideo").gameObject.SetActive(true);

            // Keeps the screen from dimming while driving.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

        }
        catch (Exception e)
        {
            // A failed step is logged, and the overlay still fades so the game does not stay black.
            Debug.LogError(e);
            isMapSet = true;
        }

    }

    /// <summary>
    /// Applies the saved paint colours and the middle, bottom and top upgrade slots to the current
    /// truck. It is called from Awake and SetTruck.
    /// </summary>
    public void SetUpgrade()
    {
        string LoadedTruck = Prefs.CurrentTruck;

        // With two different colours, the body gets its own material instance (renderer.material)
        // with the bottom colour's detail texture, and "Grey" removes the texture. With equal
        // colours, the body shares the head's material, so the head texture set below covers both.
        if (Prefs.TruckBottomColor != Prefs.TruckTopColor)
        {
            if (Prefs.TruckBottomColor != "Grey")
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            else
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);

        }
        else
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial = truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial;

        // This changes the head's shared material, so every renderer using that material asset
        // shows the top colour.
        if (Prefs.TruckTopColor != "Grey")
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
        else
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_DetailAlbedoMap", null);

        // A slot value of 0 means empty and only clears the slot. Otherwise old parts are
        // destroyed and "Truck/Upgrade/Middle/<item>" is instantiated. The first Custom entry
        // matching this truck and item sets its transform, and with no match the prefab keeps its
        // own transform.
        if (Prefs.TruckMiddleItem != 0)
        {
            int item = Prefs.TruckMiddleItem;

            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle").transform)
                Destroy(child.gameObject);

            var t = Instantiate(Resources.Load("Truck/Upgrade/Middle/" + item), truck.transform.Find("Chassis/Upgrade/Middle").transform) as GameObject;

            foreach (var component in Custom.MiddleItemsPos)
            {
                if (component.truck == LoadedTruck && item == component.item)
                {
                    t.transform.localPosition = component.pos;
                    t.transform.localRotation = Quaternion.Euler(component.rot);
                    t.transform.localScale = component.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Middle").transform)
                Destroy(child.gameObject);
        }

        // Same handling for the bottom slot, using Custom.BottomItemsPos.
        if (Prefs.TruckBottomItem != 0)
        {
            int item = Prefs.TruckBottomItem;

            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
                Destroy(child.gameObject);

            var t = Instantiate(Resources.Load("Truck/Upgrade/Bottom/" + item), truck.transform.Find("Chassis/Upgrade/Bottom").transform) as GameObject;

            foreach (var component in Custom.BottomItemsPos)
            {
                if (component.truck == LoadedTruck && item == component.item)
                {
                    t.transform.localPosition = component.pos;
                    t.transform.localRotation = Quaternion.Euler(component.rot);
                    t.transform.localScale = component.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Upgrade/Bottom").transform)
                Destroy(child.gameObject);
        }

        // Same handling for the top slot, which sits under the Head rather than the chassis.
        if (Prefs.TruckTopItem != 0)
        {
            int item = Prefs.TruckTopItem;

            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
                Destroy(child.gameObject);

            var t = Instantiate(Resources.Load("Truck/Upgrade/Top/" + item), truck.transform.Find("Chassis/Head/Upgrade/Top").transform) as GameObject;

            foreach (var component in Custom.TopItemsPos)
            {
                if (component.truck == LoadedTruck && item == component.item)
                {
                    t.transform.localPosition = component.pos;
                    t.transform.localRotation = Quaternion.Euler(component.rot);
                    t.transform.localScale = component.scale;
                    break;
                }
            }
        }
        else
        {
            foreach (Transform child in truck.transform.Find("Chassis/Head/Upgrade/Top").transform)
                Destroy(child.gameObject);
        }

    }

    /// <summary>
    /// Creates the job's trailer under the Truck root, either parked at the pickup point or hitched
    /// to the truck. Awake calls it only when a job exists.
    /// </summary>
    public void SpawnTrailer()
    {
        GameObject trailer = (GameObject)Instantiate(Resources.Load("Trailer/" + Prefs.Job.Name), GameObject.Find("Truck").transform);
        trailer.name = Prefs.Job.Name;
        trailerTransform = trailer.transform;

        // The trailer takes damage through its own TruckDamage marked as a trailer.
        trailer.AddComponent<TruckDamage>().isTrailer = true;
        // Low quality switches the body's first shared material, and each child renderer's first
        // shared material, to a mobile diffuse shader.
        string t_shader = "Standard";
        if (Prefs.Quality == "Low") t_shader = "Mobile/Diffuse";
        trailer.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find(t_shader);
        if (trailer.transform.Find("Chassis/Body").childCount > 0)
        {
            foreach (Transform item in trailer.transform.Find("Chassis/Body").transform)
            {
                if (item.GetComponent<MeshRenderer>())
                {
                    item.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find(t_shader);
                }
            }
        }

        // get detailes to UI
        GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = "To: " + Prefs.Job.To + ", " + TsTools.MoneyStr(Prefs.Job.Reward);

        // Not hitched: a collider named PlayerTraffic within 7 units of the trailer spawn moves
        // the truck to the current city's truck spawn. The trailer is then parked kinematic at the
        // pickup spawn.
        if (!Prefs.IsTrailerContacted)
        {
            foreach (var item in Physics.OverlapSphere(GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position, 7))
            {
                if (item.name == "PlayerTraffic")
                {
                    truck.transform.position = GameObject.Find("Areas/SpawnPoints/" + Prefs.CurrentCity + "/TruckSpawn").transform.position;
                    truck.transform.rotation = GameObject.Find("Areas/SpawnPoints/" + Prefs.CurrentCity + "/TruckSpawn").transform.rotation;

                }
            }
            trailer.GetComponent<Rigidbody>().isKinematic = true;
            trailer.transform.position = GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.position;
            trailer.transform.rotation = GameObject.Find("Areas/SpawnPoints/" + Prefs.Job.From + "/TrailerSpawn").transform.rotation;

            // The Static children on both vehicles are active only while unhitched.
            truck.transform.Find("Static").gameObject.SetActive(true);
            trailer.transform.Find("Static").gameObject.SetActive(true);
            // The guide arrow follows the truck's head and points at the trailer when the truck
            // starts outside the pickup area's box.
            if (!GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.From).GetComponent<BoxCollider>().bounds.Contains(truck.transform.position))
            {
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<LookatTarget>().SetTarget(trailer.transform);
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<FollowTarget>().target = truck.transform.Find("Chassis/Head");
                GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(true);
            }
        }
        else
        {
            // Hitched: the joint is set up and the trailer is placed at the truck's connect point.
            isTrailer = true;

            truck.transform.Find("Static").gameObject.SetActive(false);
            trailer.transform.Find("Static").gameObject.SetActive(false);

            // The identity rotation serves as the "no saved trailer rotation" marker.
            Quaternion saveRot = Quaternion.Euler(0, 0, 0);
            Quaternion saveTruck = truck.transform.rotation;

            if (Prefs.LastTrailerRotation != saveRot && RememberPosition)
                saveRot = Prefs.LastTrailerRotation;
            else
                saveRot = truck.transform.rotation;
            trailer.transform.rotation = saveRot;
            // The truck is turned to the trailer's rotation while the joint's body and anchor are
            // assigned, then restored. The anchor uses the truck connect point's local y and z
            // with x set to 0.
            truck.transform.rotation = trailer.transform.rotation;

            trailer.GetComponent<ConfigurableJoint>().connectedBody = truck.GetComponent<Rigidbody>();
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").transform.localPosition.y, truck.transform.Find("Static/ConnectPoint").transform.localPosition.z);

            truck.transform.rotation = saveTruck;

            Vector3 v3ConnectPoints = truck.transform.Find("Static/ConnectPoint").transform.position;
            Vector3 trailerConnectPoint = trailer.transform.Find("Static/ConnectPoint").localPosition;
            // Offset is the trailer's local connect point with y made positive, rotated by trailer
            // yaw minus 180. At a trailer yaw of 180 the rotation is identity, so a local point
            // (0, -1.2, 5) puts the trailer at the truck's connect point plus (0, 1.2, 5).
            trailer.transform.position = v3ConnectPoints + Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0, Mathf.Abs(trailerConnectPoint.y), trailerConnectPoint.z);

            // Physics is re-enabled only after placement, and the anchor is assigned again with
            // the truck in its final pose.
            trailer.GetComponent<Rigidbody>().isKinematic = false;
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").transform.localPosition.y, truck.transform.Find("Static/ConnectPoint").transform.localPosition.z);
            vcc.mouseOrbit.SetTrailer();
        }

        if (vcc.mode == VehicleCameraController.Mode.MouseOrbit)
        {
            // In mouse-orbit mode the trailer's chassis and wheel models go to the Default layer.
            // Shadow is switched off during the change and back on afterwards.
            int playerLayer = LayerMask.NameToLayer("Default");
            if (GameObject.FindWithTag("Trailer") != null)
            {
                trailer.transform.Find("Chassis/Shadow").gameObject.SetActive(false);
                foreach (Transform childTransform in trailer.transform.Find("Chassis").GetComponentsInChildren<Transform>(true))
                    childTransform.gameObject.layer = playerLayer;
                trailer.transform.Find("Chassis/Shadow").gameObject.SetActive(true);

                foreach (Transform childTransform in trailer.transform.Find("Wheel Models").GetComponentsInChildren<Transform>(true))
                    childTransform.gameObject.layer = playerLayer;
            }
        }
    }
    /// <summary>
    /// With instantiate, rebuilds the route object from the Navigation resource. Without it, only
    /// re-shows the existing _navPath. setActive decides visibility and whether progress tracking
    /// starts. navperc is cleared on every call, and CalculateNavigationLength later reapplies
    /// saved progress.
    /// </summary>
    public void SetNavigation(bool instantiate, bool setActive)
    {
        navperc.Clear();
        //Set Navigation
        if (instantiate)
        {
            if (GameObject.Find("NavigationPath"))
                Destroy(GameObject.Find("NavigationPath"));

            GameObject t_Path = new GameObject();
            t_Path.name = "NavigationPath";
            // The route root is flipped 180 degrees about X and lowered 2 units. Every route piece
            // is parented to it.
            t_Path.transform.rotation = Quaternion.Euler(180, 0, 0);
            t_Path.transform.position = new Vector3(0, -2, 0);

            if (!setActive)
                GameObject.Find("NavigationPath").SetActive(false);

            GameObject t_Nav = Resources.Load("Navigation") as GameObject;
                 

            // The route begins with the origin city's exit piece and ends with the destination's
            // enter piece.
            Instantiate(t_Nav.transform.Find("City/" + Prefs.Job.From + "Exit"), t_Path.transform);
            Instantiate(t_Nav.transform.Find("City/" + Prefs.Job.To + "Enter"), t_Path.transform);

            // A road piece is cloned when one of its NavigateTo entries has From equal to the job
            // origin and lists the job destination in To.
            foreach (Transform items in t_Nav.transform.Find("Roads").transform)
            {
                NavigationPath t_NavPath = items.GetComponent<NavigationPath>();
                foreach (NavigationPath.Navigate t_ToList in t_NavPath.NavigateTo)
                {
                    if (t_ToList.From.ToString() == Prefs.Job.From)
                    {
                        foreach (Custom.Cities item in t_ToList.To)
                        {
                            if (item.ToString() == Prefs.Job.To)
                            {
                                Instantiate(items, t_Path.transform);
                                continue;
                            }
                        }
                    }
                }
            }

            // Junction pieces are chosen by the same From/To match as roads.
            foreach (Transform items in t_Nav.transform.Find("Junction").transform)
            {
                NavigationPath t_NavPath = items.GetComponent<NavigationPath>();
                foreach (NavigationPath.Navigate t_ToList in t_NavPath.NavigateTo)
                {
                    if (t_ToList.From.ToString() == Prefs.Job.From)
                    {
                        foreach (Custom.Cities item in t_ToList.To)
                        {
                            if (item.ToString() == Prefs.Job.To)
                            {
                                Instantiate(items, t_Path.transform);
                                continue;
                            }
                        }
                    }
                }
            }

            // A park spot is placed at the destination area's ParkPoint and parented to that area.
            Transform spawnpoint = GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To).transform;
            Instantiate(Resources.Load("ParkSpot"), spawnpoint.Find("ParkPoint").position, spawnpoint.Find("ParkPoint").rotation, spawnpoint);
            _navPath = t_Path.transform;

            // Length measurement, and with it progress tracking, starts only for a visible route.
            if (setActive)
                StartCoroutine(CalculateNavigationLength());

        }
        else
        {
            if (setActive)
            {
                _navPath.gameObject.SetActive(true);
                StartCoroutine(CalculateNavigationLength());
            }
        }
    }
    /// <summary>
    /// Stops progress tracking, clears saved and in-memory progress and the km labels, hides the
    /// bar, and destroys the route. Clearing _calculatePerc ends the CalculateLeftLength loop at
    /// its next check.
    /// </summary>
    public void FinishJob()
    {
        _calculatePerc = false;
        navperc.Clear();
        Prefs.NavPercentage = string.Empty;
        savedPercentage = string.Empty;
        KMLeft.text = string.Empty;
        KMLeftInside.text = string.Empty;
        _percTotatlKm = 0;
        _navPercTotalLength = 0;
        _navPercFinishedLength = 0;
        navPercent = 0;
        StopCoroutine(CalculateLeftLength());
        NavPercImage.gameObject.SetActive(false);
        Destroy(_navPath.gameObject);
    }
    partial class NavPercentage
    {
        /// <summary>
        /// Lenght holds the segment's full spline length. Completed is set once the truck reaches
        /// 0.99 of the segment.
        /// </summary>
        public string Name;
        public float Lenght;
        public bool Completed;
    }
    /// <summary>
    /// Waits one second, then sums the spline lengths of the route children. Names containing "-"
    /// are skipped here and in CalculateLeftLength, so the total and the driven length cover the
    /// same segments.
    /// </summary>
    IEnumerator CalculateNavigationLength()
    {
        yield return shortWait;

        float _lenght = 0;
        foreach (Transform _item in _navPath.transform)
        {
            if (!_item.name.Contains("-"))
            {
                CurvySpline t_spline = _item.GetComponent<CurvySpline>();
                _lenght += t_spline.Length;
            }
        }

        _navPercTotalLength = _lenght;

        if (savedPercentage != string.Empty)
        {
            // Drops the trailing "|" and splits the entries, each "Name:Completed:Length". For
            // example "A:True:250|B:False:80|" gives two entries. A field that fails to parse
            // becomes 0 or false.
            string t_Text = savedPercentage.Substring(0, savedPercentage.Length - 1);
            foreach (string item in t_Text.Split('|'))
            {
                string _Name = item.Split(':')[0];
                float _Lenght = 0;
                bool _Completed = false;
                float.TryParse(item.Split(':')[2], out _Lenght);
                bool.TryParse(item.Split(':')[1], out _Completed);
                navperc.Add(new NavPercentage { Name = _Name, Lenght = _Lenght, Completed = _Completed });
            }
        }

        _calculatePerc = true;
        // Job km is the distance the percentage is applied to for the km-left label.
        _percTotatlKm = Prefs.Job.Km;

        NavPercImage.fillAmount = 0;
        NavPercImage.gameObject.SetActive(true);
        StartCoroutine(CalculateLeftLength());

    }
    /// <summary>
    /// Every three seconds, sums the driven length along the route. Completed segments add their
    /// full length. For other segments, the truck's nearest spline position p from 0 to 1 adds p
    /// times the length, and p of 0.99 or more marks the segment complete.
    /// </summary>
    IEnumerator CalculateLeftLength()
    {
        WaitForSeconds shortWait = new WaitForSeconds(3f);
        float _lenght = 0;
        while (_calculatePerc)
        {
            yield return shortWait;

            _lenght = 0;
            if (!_calculatePerc)
                break;

            foreach (Transform _item in _navPath.transform)
            {
                if (!_item.name.Contains("-"))
                {
                    bool t_tracked = false;
                    NavPercentage t_navperc = new NavPercentage();
                    foreach (var item in navperc)
                    {
                        if (item.Name == _item.name)
                        {
                            t_tracked = true;
                            t_navperc = item;
                            break;
                        }
                    }

                    if (t_tracked && t_navperc.Completed)
                    {
                        _lenght += t_navperc.Lenght;
                    }
                    else
                    {
                        bool t_straight = true;
                        NavigationPath t_NavPath = _item.GetComponent<NavigationPath>();
                        // Segments whose arrows are not straight, or whose name contains "enter",
                        // are measured in reverse.
                        if ((t_NavPath && !t_NavPath.IsArrowsStraight) || _item.name.ToLower().Contains("enter"))
                            t_straight = false;
                        Vector3 t_reference = new Vector3();
                        if (t_straight)
                        {
                            // The reference point is the segment's first child, or its last child
                            // when reversed.
                            t_reference = _item.GetChild(0).transform.position;
                        }
                        else
                        {
                            t_reference = _item.GetChild(_item.childCount - 1).transform.position;
                        }
                        Vector3 t_toReference;
                        // A segment not yet tracked is ignored while its reference point is 120
                        // units or more from the truck. This keeps far-off splines from matching
                        // too early.
                        if (!t_tracked)
                        {
                            t_toReference = t_reference - truck.transform.position;
                            if (t_toReference.magnitude >= 120)
                                continue;
                        }

                        CurvySpline t_spline = _item.GetComponent<CurvySpline>();

                        // The truck position goes into the spline's local space before the
                        // nearest-point search.
                        Vector3 o = t_spline.transform.InverseTransformPoint(truck.transform.position);
                        float p = t_spline.GetNearestPointTF(o);
                        // Reversed segments measure progress from the other end, so p becomes 1 -
                        // p.
                        if (!t_straight)
                            p = 1 - p;

                        if (p > 0)
                        {
                            if (!t_tracked)
                            {
                                // The new entry goes into navperc by reference, so setting
                                // Completed below also updates the stored entry.
                                t_navperc = new NavPercentage { Name = _item.name, Completed = false, Lenght = t_spline.Length };
                                navperc.Add(t_navperc);
                                t_tracked = true;
                            }

                            if (t_tracked)
                            {
                                if (p >= 0.99)
                                    t_navperc.Completed = true;

                            }
                            _lenght += (p * t_spline.Length);
                        }
                    }
                }
            }
            _navPercFinishedLength = _lenght;

            // The formula reduces to driven over total times 100. With a total of 2000 and 500
            // driven it gives 100 - 1500/2000*100 = 25. A 40 km job then shows floor(40 -
            // 40/100*25) = 30 KM.
            navPercent = 100 - ((_navPercTotalLength - _lenght) / _navPercTotalLength * 100);

            // Only the label matching the current view is updated.
            if (isInside)
                KMLeftInside.text = Mathf.Floor((_percTotatlKm - _percTotatlKm / 100 * navPercent)) + " KM";
            else
                KMLeft.text = Mathf.Floor((_percTotatlKm - _percTotatlKm / 100 * navPercent)) + " KM";

            NavPercImage.fillAmount = navPercent / 100;
        }

    }
    /// <summary>
    /// Clones the Generator template from the scene's Navigation object under t and points its path
    /// input at t's spline. Non-straight segments get their arrows flipped after a delay.
    /// </summary>
    void SetNavArrows(Transform t, bool isStraight)
    {
        GameObject t_prefab = GameObject.Find("Navigation").transform.Find("Generator").gameObject;
        GameObject t_gen = Instantiate(t_prefab, t.transform);
        t_gen.name = "Generator";
        t_gen.transform.Find("Spline Path").GetComponent<InputSplinePath>().Spline = t.GetComponent<CurvySpline>();
        t_gen.SetActive(true);

        if (!isStraight)
            StartCoroutine(SetNavArrows(t_gen.transform.Find("Create GameObject").transform));
    }
    IEnumerator SetNavArrows(Transform t)
    {
        // After 0.4 seconds, each generated arrow's local z rotation is reduced by 180 degrees.
        yield return new WaitForSeconds(0.4f);
        foreach (Transform item in t.transform)
            item.localEulerAngles = new Vector3(0, 0, item.localEulerAngles.z - 180);
    }
    /// <summary>
    /// Renders the Cubemap resource from 10 units above the truck with a 1500 far plane, culling
    /// only the listed world layers. Afterwards it restores position, far plane and mask.
    /// </summary>
    public void RenderCubeMap()
    {
        Vector3 t_camPos = Camera.main.transform.position;
        Camera.main.transform.position = new Vector3(truck.transform.position.x, truck.transform.position.y + 10, truck.transform.position.z);
        int mask = GetComponent<Camera>().cullingMask;
        float farValue = Camera.main.farClipPlane;
        Camera.main.farClipPlane = 1500;
        int cubemapMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Road") | 1 << LayerMask.NameToLayer("PlayerBlock") | 1 << LayerMask.NameToLayer("World") |
            1 << LayerMask.NameToLayer("Props") | 1 << LayerMask.NameToLayer("Buildings") | 1 << LayerMask.NameToLayer("Tree") | 1 << LayerMask.NameToLayer("FarPlane");
        GetComponent<Camera>().cullingMask = cubemapMask;
        Cubemap cube = (Cubemap)Resources.Load("Cubemap");
        Camera.main.RenderToCubemap(cube);
        GetComponent<Camera>().cullingMask = mask;
        Camera.main.farClipPlane = farValue;
        Camera.main.transform.position = t_camPos;

    }
    /// <summary>
    /// Re-acquires the truck from the first RCC controller found, recaches its interior materials,
    /// and reapplies paint and upgrades.
    /// </summary>
    public void SetTruck()
    {
        truck = FindObjectOfType<RCC_CarControllerV3>().gameObject;
        interior = truck.transform.Find("Chassis/Head/Interior/Interior").GetComponent<MeshRenderer>().sharedMaterials[0];
        wheel = truck.transform.Find("Chassis/Head/Interior/Wheel").GetComponent<MeshRenderer>().sharedMaterials[0];
        SetUpgrade();

    }

    void Update()
    {
        if (!isLoaded && isMapSet)
        {
            // Lerp by deltaTime gives an exponential fade. At 60 fps the alpha drops about 1.7%
            // per frame, reaching 0.7 after about 0.35 s and 0.05 after about 3 s, when the
            // overlay is destroyed.
            overlayAlpha = Mathf.Lerp(overlayAlpha, 0, Time.deltaTime);
            Transition.GetComponent<Image>().color = new Color(0, 0, 0, overlayAlpha);

            if (overlayAlpha < 0.05f)
            {
                Destroy(Transition);
                isLoaded = true;
            }

            // Nothing else in Update runs while the overlay is still mostly opaque.
            if (overlayAlpha > 0.7f)
                return;
        }

        // Intro phase 1 runs before ShakeMotor ends: the camera eases toward animateTo, looks at
        // the cab, and widens toward 100 FOV. Phase 2 swings it behind the truck and narrows to 60
        // FOV.
        if (startAnimate)
        {
            if (!isEngineStarted)
            {
                transform.position = Vector3.Lerp(transform.position, animateTo, Time.deltaTime / 2f);
                transform.LookAt(truck.transform.Find("Chassis/Head"));
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, 100, Time.deltaTime);
            }
            else if (!isCamActivated)
            {

                transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(15f, truck.transform.eulerAngles.y, 0), Time.deltaTime * 4);
                // followSpeed starts at 0 and creeps toward 50 at deltaTime/100, so the camera's
                // catch-up speed builds slowly.
                followSpeed = Mathf.Lerp(followSpeed, 50, Time.deltaTime / 100);

                // The camera sits 1.2 up and behind the truck: the orbit distances summed when a
                // trailer is hitched, otherwise 10.
                transform.position = Vector3.Slerp(transform.position, truck.transform.position + transform.rotation * new Vector3(0f, 1.2f, isTrailer ? -(vcc.mouseOrbit.distance + vcc.mouseOrbit._distance) : -10), Time.deltaTime * followSpeed);
                GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, 60, Time.deltaTime * 1.8f);

                // Below 60.1 the FOV snaps to 60 and control passes to the camera controller. The
                // warning panel is shown once ever, guarded by the IeWrn key.
                if (GetComponent<Camera>().fieldOfView < 60.1f)
                {
                    GetComponent<Camera>().fieldOfView = 60;
                    vcc.enabled = true;
                    isCamActivated = true;
                    if (PlayerPrefs.GetInt("IeWrn") == 0)
                    {
                        GameObject.Find("UI").transform.Find("Warn").gameObject.SetActive(true);
                        PlayerPrefs.SetInt("IeWrn", 1);
                    }
                }


            }
        }

    }

    /// <summary>
    /// Shows the start button and places the camera for phase 1 of the intro. Dashboard and
    /// controls are moved off-screen or scaled to zero until StartEngine plays their animations.
    /// </summary>
    public void SetStartAnim()
    {
        GameObject.Find("UI").transform.Find("StartEngine").gameObject.SetActive(true);

        // Rotating by yaw minus 180 turns the negative z into the truck's forward direction. The
        // camera starts about 13 units ahead of the truck and 3 up, pitched by 10 degrees.
        transform.position = truck.transform.position + Quaternion.Euler(10, truck.transform.eulerAngles.y - 180, 0) * new Vector3(1, 3f, -13);
        // The integer Random.Range excludes its max, so the side offset is -6, -5 or -4, or else
        // 3, 4 or 5. The target sits 4.5 units ahead.
        animateTo = truck.transform.position + Quaternion.Euler(10, truck.transform.eulerAngles.y - 180, 0) *
            new Vector3(UnityEngine.Random.value > 0.5f ? UnityEngine.Random.Range(-6, -3) : UnityEngine.Random.Range(3, 6), UnityEngine.Random.Range(-0.4f, 1), -4.5f);
        GetComponent<Camera>().fieldOfView = 20;
        transform.LookAt(truck.transform.Find("Chassis/Head"));

        GameObject.Find("UI/Controls").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -450);
        GameObject.Find("UI/DashBoard/BottomBg").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -350);
        GameObject.Find("UI/DashBoard/Nav").GetComponent<RectTransform>().anchoredPosition = new Vector3(GameObject.Find("UI/DashBoard/Nav").GetComponent<RectTransform>().anchoredPosition.x, -350);
        GameObject.Find("UI/DashBoard/RPM").GetComponent<RectTransform>().anchoredPosition = new Vector3(GameObject.Find("UI/DashBoard/RPM").GetComponent<RectTransform>().anchoredPosition.x, -350);
        GameObject.Find("UI/DashBoard/Change Camera Button").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        NavPercImage.GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/Headlights Button").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/Tow Button").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/Fuel").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/DashBoard/TruckDamage").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/Pause").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/OtherButtons").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("UI/NavMask/Masked").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }
    /// <summary>
    /// Hides the start button, plays each UI element's Animation on a 1 to 2.3 second stagger, and
    /// shakes the cab. When the shake ends, Update moves to intro phase 2.
    /// </summary>
    public void StartEngine()
    {
        GameObject.Find("UI/StartEngine").SetActive(false);

        StartCoroutine(StartAnim(1f, GameObject.Find("UI/DashBoard/RPM")));
        StartCoroutine(StartAnim(1f, GameObject.Find("UI/DashBoard/Nav")));
        StartCoroutine(StartAnim(1.3f, GameObject.Find("UI/DashBoard/BottomBg")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Change Camera Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Headlights Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Tow Button")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/Fuel")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/DashBoard/TruckDamage")));
        StartCoroutine(StartAnim(1.6f, NavPercImage.gameObject));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/NavMask/Masked")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/Pause")));
        StartCoroutine(StartAnim(1.6f, GameObject.Find("UI/OtherButtons")));
        StartCoroutine(StartAnim(2.3f, GameObject.Find("UI/Controls")));
        StartCoroutine(ShakeMotor());
    }


    IEnumerator StartAnim(float wait, GameObject item)
    {
        yield return new WaitForSeconds(wait);
        item.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// Shakes the cab for one second with random pitch and yaw jitter of up to 0.26 degrees per
    /// frame. The jitter builds on the current rotation, so the saved rotation is restored at the
    /// end.
    /// </summary>
    IEnumerator ShakeMotor()
    {
        float magnitude = 0.26f;
        float duration = 1f;
        float timeElapsed = 0f;
        Transform t = truck.transform.Find("Chassis/Head").transform;
        Quaternion savedRotation = t.localRotation;
        while (timeElapsed < duration)
        {
            Quaternion tempQ = t.localRotation;
            timeElapsed += Time.deltaTime;
            
            float rate = timeElapsed / duration;
            // Damping stays 1 until 75% of the duration, then falls linearly to 0. At rate 0.875
            // it is 1 - 0.5 = 0.5.
            float dampingFactor = 1.0f - Mathf.Clamp(4.0f * rate - 3.0f, 0.0f, 1.0f);

            float percentCompleteX = (UnityEngine.Random.value) * 2f - 1f;
            float percentCompleteY = (UnityEngine.Random.value) * 2f - 1f;

            percentCompleteX *= magnitude * dampingFactor;
            percentCompleteY *= magnitude * dampingFactor;

            t.localRotation = Quaternion.Euler(new Vector3(tempQ.eulerAngles.x + percentCompleteX, tempQ.eulerAngles.y + percentCompleteY, tempQ.eulerAngles.z));

            yield return null;
        }

        t.localRotation = savedRotation;
        // This flag moves Update's intro camera to phase 2.
        isEngineStarted = true;

    }

    /// <summary>
    /// Divides the stored native size by res. Example: 1920x1080 at 1.5 gives 1280x720, and a
    /// stored 1080x1920 is swapped to the same landscape 1280x720.
    /// </summary>
    public void SetResolution(float res)
    {
        int _width = (int)(PlayerPrefs.GetInt("width") / res);
        int _height = (int)(PlayerPrefs.GetInt("height") / res);

        if (_height > _width)
        {
            _width = _height;
            _height = (int)(PlayerPrefs.GetInt("width") / res);
        }

        Prefs.Resolution = res;
        Screen.SetResolution(_width, _height, true);

        // Orbit speeds are scaled by the same factor.
        vcc.mouseOrbit._horizontalSpeed = vcc.mouseOrbit.horizontalSpeed * res;
        vcc.mouseOrbit._verticalSpeed = vcc.mouseOrbit.verticalSpeed * res;

        if (GameObject.Find("UI/Controls"))
            GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();
    }

    /// <summary>
    /// Applies saved quality, shadows, post effects, gear mode, volume and steering sensitivity.
    /// Start calls it after the resolution change.
    /// </summary>
    void LoadSettings()
    {
        //Quality
        if (Prefs.Quality == "High")
            SettingMenuButtons.SetQuality("QualityHigh");
        else if (Prefs.Quality == "Medium")
            SettingMenuButtons.SetQuality("QualityMedium");
        else if (Prefs.Quality == "Low")
            SettingMenuButtons.SetQuality("QualityLow");

        try
        {
            // Any exception while setting the sun's shadows is ignored.
            if (Prefs.Shadows == "On")
                sky.Components.LightSource.shadows = LightShadows.Hard;
            else if (Prefs.Shadows == "Off")
                sky.Components.LightSource.shadows = LightShadows.None;
        }
        catch { }

        if (Application.isEditor)
            QualitySettings.antiAliasing = 8;

        _setPostEffects();

        //TransmissionType
        if (Prefs.Gear != "Auto")
        {
            // Manual gearbox: the automatic gear UI is swapped for up/down buttons, and the down
            // button's size and position depend on the controller layout.
            truck.GetComponent<RCC_CarControllerV3>().automaticGear = false;

            GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(false);
            GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(true);
            if (Prefs.Controller == 1)
            {
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(148, 85, 0);
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-119.1f, 121.2f, 0);
            }
            else
            {
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(160, 85, 0);
                GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-294.7f, 42.3f, 0);
            }
        }

        //Audio
        AudioListener.volume = Prefs.Audio;

        if (GameObject.Find("UI/Controls"))
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity = Prefs.Sensitivity;
    }
    //PP Settings
    public void _setPostEffects()
    {
        isColorGradingOn = Prefs.ColorGrading;
        isBloomOn = Prefs.Bloom;

        if (isColorGradingOn || isBloomOn)
        {
            if (!gameObject.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>())
            {
                behaviour = gameObject.AddComponent<PostProcessingBehaviour>();
            }

            // The profile is a Resources asset, so the bloom and colour-grading changes below are
            // made on that loaded asset.
            behaviour.profile = Resources.Load("PostProfile") as UnityEngine.PostProcessing.PostProcessingProfile;
            cgm = behaviour.profile.colorGrading.settings;

            // Night starts with bloom off and exposure 1.5. Day starts with bloom per pref and
            // exposure 0.
            if (sky.IsNight)
            {
                behaviour.profile.bloom.enabled = false;
                exposure = 1.5f;
            }
            else
            {
                if (isBloomOn)
                    behaviour.profile.bloom.enabled = true;
                else
                    behaviour.profile.bloom.enabled = false;

                exposure = 0;
            }

            // Colour grading pairs with an HDR sky, and without it the sky is LDR.
            if (isColorGradingOn)
            {
                cgm.basic.postExposure = exposure;
                behaviour.profile.colorGrading.settings = cgm;
                behaviour.profile.colorGrading.enabled = true;
                sky.ColorRange = TOD_ColorRangeType.HDR;
            }
            else
            {
                sky.ColorRange = TOD_ColorRangeType.LDR;
                behaviour.profile.colorGrading.enabled = false;
            }
        }
        else if (Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>())
            Destroy(Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>());

        // The latch matching the current phase is set, so no exposure ramp runs until the next
        // day/night switch clears it.
        if (sky.IsDay)
        {
            exposure = 0;
            daySet = true;
        }
        else
        {
            exposure = 1.5f;
            nightSet = true;
        }
    }

    /// <summary>
    /// Refreshes reflections, exposure and sun state once per second for as long as this component
    /// runs.
    /// </summary>
    IEnumerator UpdateReflectionIntensity()
    {
        while (true)
        {
            _UpdateReflectionIntensity();
            yield return shortWait;
        }
    }

    void _UpdateReflectionIntensity()
    {
        // Reflection intensity follows the sky's lerp value with a floor of 0.25, so 0.1 gives
        // 0.25.
        RenderSettings.reflectionIntensity = (sky.LerpValue < 1f / 4f) ? 1f / 4f : sky.LerpValue;

        if (isInterior)
        {
            interior.SetColor("_EmisColor", sky.FogColor + new Color(0.1f, 0.1f, 0.1f));
            wheel.SetColor("_EmisColor", sky.FogColor + new Color(0.1f, 0.1f, 0.1f));
        }

        if (isColorGradingOn)
        {

            // The ramp runs while either latch is clear and the sky value has changed. Exposure is
            // 1.5 - 1.5 * LerpValue, so 0.4 gives 0.9, 0 gives 1.5 (night latched) and 1 gives 0
            // (day latched).
            if (!nightSet || !daySet)
            {
                if (lastLerpValue != sky.LerpValue)
                {
                    exposure = 1.5f - (sky.LerpValue * 0.5f + sky.LerpValue);

                    if (exposure >= 1.5f)
                    {
                        exposure = 1.5f;
                        nightSet = true;
                    }

                    if (exposure <= 1f / 100)
                    {
                        exposure = 0;
                        daySet = true;
                    }

                    cgm.basic.postExposure = Mathf.Clamp(exposure, 0, 1.5f);
                    behaviour.profile.colorGrading.settings = cgm;

                }
            }
        }

        lastLerpValue = sky.LerpValue;

        // On the switch to night the sun light and bloom go off and daySet is cleared, so the next
        // morning ramp can run. The switch to day does the reverse.
        if (sky.IsNight)
        {
            if (isEnabled)
            {
                sky.Components.LightSource.enabled = false;
                isEnabled = false;

                if (isBloomOn)
                    behaviour.profile.bloom.enabled = false;


                daySet = false;

            }
        }
        else
        {
            if (!isEnabled)
            {
                sky.Components.LightSource.enabled = true;
                isEnabled = true;

                if (isBloomOn)
                    behaviour.profile.bloom.enabled = true;

                nightSet = false;

            }
        }
    }
    /// <summary>
    /// Progress is saved when the app quits.
    /// </summary>
    void OnApplicationQuit()
    {
        SaveGame();
    }
    /// <summary>
    /// Also saved whenever Unity reports a pause change.
    /// </summary>
    void OnApplicationPause()
    {
        SaveGame();
    }
    /// <summary>
    /// Stores clock, truck pose, the hitched trailer's rotation, route progress and fuel. The
    /// trailer rotation is written only while hitched, because trailerTransform is set only when a
    /// trailer was spawned.
    /// </summary>
    public void SaveGame()
    {
        Prefs.Time = sky.Cycle.Ticks;
        Prefs.LastPosition = truck.transform.position;
        Prefs.LastRotation = truck.transform.rotation;
        if (Prefs.IsTrailerContacted)
        {
            Prefs.LastTrailerRotation = trailerTransform.rotation;
        }
        string t = string.Empty;
        foreach (var item in navperc)
            t += item.Name + ":" + item.Completed + ":" + item.Lenght + "|";
        Prefs.NavPercentage = t;
        // Fuel is read from the gauge's fill amount, the same Image Awake fills from Prefs.Fuel.
        Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
    }
}
