/*
 * Drives a truck's dashboard: UI buttons call OnClick with a name, which switches to camera,
 * light, wiper, gear, cruise-control, engine, trailer-coupling and assistance-service actions on
 * the active RCC_CarControllerV3 and its optional trailer. SetButtons must run before any click,
 * because most actions use the controller and indicator objects it caches, and ConnectTrailer
 * calls it again so the trailer lights get bound. Turn signals share the fields signal, blinking
 * and signalTime between SignalClick, the LightBlinking coroutine and Signal. Cruise control
 * shares ccSpeed and the controller's isCCOn flag between the CC case, the CheckCC loop and
 * CancelCC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class DashboardButtons : MonoBehaviour {
    /// <summary>
    /// Dashboard icons and buttons whose colours are used as state feedback; they are assigned from
    /// outside this class.
    /// </summary>
    public Image Headlights, wiperButton, hazardButton, leftIndicator, rightIndicator;
    public Image leftIndicatorButton, rightIndicatorButton;
    /// <summary>
    /// When true, StartStop will not start a stopped engine; GasService and RepairService set it
    /// back to false.
    /// </summary>
    public bool isWreckOrFuelOut;

    /// <summary>
    /// Receives the wiper speed from the Wiper case; cached in Start.
    /// </summary>
    WeatherTs wt;
    RCC_CarControllerV3 carController;
    AudioSource stick;
    /// <summary>
    /// The trailer fields are null whenever no coupled trailer was found by SetButtons, and every
    /// use checks them first.
    /// </summary>
    GameObject truckLeftIndicator, truckRightIndicator, trailer, trailerLeftIndicator, trailerRightIndicator;
    /// <summary>
    /// wipers cycles 0, 1, 2; signalTime counts blink half-steps since the last indicator click.
    /// </summary>
    int currentCam, wipers, signalTime;
    bool otherButtons, gearReverse, blinking;
    /// <summary>
    /// Speed captured when cruise control was engaged; CheckCC steers toward it.
    /// </summary>
    float ccSpeed;
    /// <summary>
    /// Holds "left", "right", "hazard", or an empty or null value when no signal is active.
    /// </summary>
    string signal;
    /// <summary>
    /// Wait objects are built once and reused by every coroutine, so no new one is allocated on
    /// each loop.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(0.5f);
    WaitForSeconds longWait = new WaitForSeconds(1f);

    private void Start() {
        // Only the Wiper case uses this reference.
        wt = GameObject.Find("Assets/Weather").GetComponent<WeatherTs>();
        SetButtons();
    }

    public void SetButtons() {
        // Takes the first car controller found in the scene and caches the child objects the click
        // handlers need; calling it again rebinds everything to the current truck and trailer.
        carController = FindObjectOfType<RCC_CarControllerV3>();
        stick = carController.transform.Find("Sounds/Stick").GetComponent<AudioSource>();
        truckLeftIndicator = carController.transform.Find("Chassis/Lights/IndicatorLeft").gameObject;
        truckRightIndicator = carController.transform.Find("Chassis/Lights/IndicatorRight").gameObject;

        // A trailer is bound only when one tagged Trailer exists and the coupled flag is already
        // set, which is why ConnectTrailer sets that flag before it calls this method.
        if (GameObject.FindWithTag("Trailer") && Prefs.IsTrailerContacted) {
            trailer = GameObject.FindWithTag("Trailer");
            trailerLeftIndicator = trailer.transform.Find("Chassis/Lights/IndicatorLeft").gameObject;
            trailerRightIndicator = trailer.transform.Find("Chassis/Lights/IndicatorRight").gameObject;
        }
        else {
            trailer = null;
            trailerLeftIndicator = null;
            trailerRightIndicator = null;
        }
        // A stored camera mode of 0 is shown as 3, so modes 0, 1, 2 read as 3/3, 1/3, 2/3.
        GameObject.Find("UI/DashBoard/Change Camera Button/Text").GetComponent<Text>().text = (Prefs.Camera == 0 ? 3 : Prefs.Camera) + "/3";
    }
    /// <summary>
    /// Dispatches one dashboard action by the string given in the button's inspector event; an
    /// unknown name falls through the switch and does nothing.
    /// </summary>
    public void OnClick(string button) {
        switch (button) {
            case "Camera": {
                stick.Play();
                // The controller is looked up fresh on each click, and nothing happens if none
                // exists.
                if (FindObjectOfType<VehicleCameraController>()) {
                    VehicleCameraController vehicleController = FindObjectOfType<VehicleCameraController>();
                    vehicleController.NextCameraMode();
                    currentCam++;
                    if (currentCam > vehicleController.m_cameraModes.Length)
                        currentCam = 1;
                    // The mode after NextCameraMode is saved so SetButtons can show the same label
                    // on the next load.
                    Prefs.Camera = (int)vehicleController.mode;
                    // Same label rule as in SetButtons, but the total comes from the controller's
                    // mode count.
                    GameObject.Find("UI/DashBoard/Change Camera Button/Text").GetComponent<Text>().text = ((int)vehicleController.mode == 0 ? 3 : (int)vehicleController.mode) + "/" + vehicleController.m_cameraModes.Length;
                } break;
            }
            case "Headlight": {
                stick.Play();
                // Lights only respond while the player, not the AI, controls the truck.
                if (carController.canControl && !carController.AIController) {
                    GameObject lights = carController.transform.Find("Chassis/Lights").gameObject;
                    GameObject trailerLights = null;
                    if (GameObject.FindWithTag("Trailer") && Prefs.IsTrailerContacted) {
                        trailerLights = GameObject.FindWithTag("Trailer").transform.Find("Chassis/Lights").gameObject;
                    }
                    // Three-state cycle chosen by the two beam flags: off goes to low beam, low
                    // goes to high beam, and high goes to off. The high-beam test comes first,
                    // because in the low-beam state the second test would also be false.
                    if (!carController.highBeamHeadLightsOn && carController.lowBeamHeadLightsOn) {
                        Headlights.color = Color.cyan;
                        Projector HeadLight = lights.transform.Find("HeadLight/Projector").GetComponent<Projector>();
                        // Changing sharedMaterial recolours the material asset itself, so every
                        // renderer sharing it changes too.
                        lights.transform.Find("HeadLight/Head").GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1f, 1f, 1f, 1f);
                        // High beam reaches further and wider than low beam: clip 90 and view
                        // angle 80, against 50 and 70.
                        HeadLight.farClipPlane = 90;
                        HeadLight.fieldOfView = 80;
                        carController.highBeamHeadLightsOn = true;
                        carController.lowBeamHeadLightsOn = true;
                    }
                    else if (!carController.lowBeamHeadLightsOn) {
                        Projector HeadLight = lights.transform.Find("HeadLight/Projector").GetComponent<Projector>();
                        lights.transform.Find("HeadLight/Head").GetComponent<MeshRenderer>().sharedMaterial.color = new Color(1f, 1f, 1f, 0.3f);
                        HeadLight.farClipPlane = 50;
                        HeadLight.fieldOfView = 70;
                        lights.transform.Find("HeadLight").gameObject.SetActive(true);
                        // The truck's Brake lights and the trailer's are switched on and off
                        // together with the headlights.
                        lights.transform.Find("Brake").gameObject.SetActive(true);
                        if (trailerLights)
                            trailerLights.transform.Find("Brake").gameObject.SetActive(true);
                        carController.lowBeamHeadLightsOn = true;
                        Headlights.color = Color.green;
                        // Turns on the light of an optional top upgrade only when such an upgrade
                        // exists and has a Light child.
                        if (carController.transform.Find("Chassis/Head/Upgrade/Top").childCount > 0 && carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light")) {
                            carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light").gameObject.SetActive(true);
                        }
                    }
                    else if (carController.highBeamHeadLightsOn) {
                        lights.transform.Find("HeadLight").gameObject.SetActive(false);
                        lights.transform.Find("Brake").gameObject.SetActive(false);
                        if (trailerLights)
                            trailerLights.transform.Find("Brake").gameObject.SetActive(false);
                        carController.lowBeamHeadLightsOn = false;
                        carController.highBeamHeadLightsOn = false;
                        Headlights.color = Color.white;
                        if (carController.transform.Find("Chassis/Head/Upgrade/Top").childCount > 0 && carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light")) {
                            carController.transform.Find("Chassis/Head/Upgrade/Top").GetChild(0).Find("Light").gameObject.SetActive(false);
                        }
                    }
                }
                break;
            }
            // Each indicator button plays the stick sound, then hands over to SignalClick, which
            // handles toggling and switching between signals.
            case "LeftIndicator": {
                stick.Play();
                SignalClick("left");
                break;
            }
            case "RightIndicator": {
                stick.Play();
                SignalClick("right");
                break;
            }
            case "HazardLights": {
                stick.Play();
                SignalClick("hazard");
                break;
            }
            case "Wiper": {
                stick.Play();
                // The wipers go 1, 2 and back to 0 on the third press. For example, from 2 a press
                // makes 3, which resets to 0 and restores the neutral tint. The new value goes
                // straight to the weather component.
                wipers++;
                // This highlight colour is the same one SignalClick gives the active indicator
                // button, and the 0xFF,0xFF,0xFF,0xC8 reset matches their idle colour.
                wiperButton.color = new Color32(0x66, 0xFF, 0x29, 0xC8);
                if (wipers == 3) {
                    wiperButton.color = new Color32(0xFF, 0xFF, 0xFF, 0xC8);
                    wipers = 0;
                }
                wt.wiperSpeed = wipers;
                break;
            }
            case "OtherButtons": {
                if (!otherButtons) {
                    otherButtons = true;
                    // To show the buttons, each is found through its parent's transform, because
                    // GameObject.Find returns only active objects and these children are inactive
                    // at that point. Once they are shown, the full-path Find in the else branch
                    // works.
                    GameObject.Find("UI/OtherButtons").transform.Find("Wiper").gameObject.SetActive(true);
                    GameObject.Find("UI/OtherButtons").transform.Find("Hazard").gameObject.SetActive(true);
                    GameObject.Find("UI/OtherButtons").transform.Find("StartEngine").gameObject.SetActive(true);
                }
                else {
                    otherButtons = false;
                    GameObject.Find("UI/OtherButtons/Wiper").gameObject.SetActive(false);
                    GameObject.Find("UI/OtherButtons/Hazard").gameObject.SetActive(false);
                    GameObject.Find("UI/OtherButtons/StartEngine").gameObject.SetActive(false);
                }
                break;
            }
            case "StartStop": {
                // Blocks only starting a stopped engine after a wreck or running out of fuel; a
                // running engine can still be stopped.
                bool isActive = true;
                if (!carController.engineRunning && isWreckOrFuelOut)
                    isActive = false;
                if (isActive)
                    carController.KillOrStartEngine(false);
                break;
            }
            case "Gear": {
                stick.Play();
                // The flag flips between reverse and drive, moving the gear icon and label to the
                // R or D position, switching the reverse sound and the truck and trailer reverse
                // lights, and asking for gear -1 or 0.
                if (!carController.AIController && carController.canControl) {
                    gearReverse = !gearReverse;
                    carController.semiAutomaticGear = true;
                    if (gearReverse) {
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localPosition = new Vector3(-1.2f, -10.45f, 0f);
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 180f);
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<Text>().text = "R";
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<RectTransform>().localPosition = new Vector3(-1.2f, -13.3f, 0f);
                        carController.transform.Find("Sounds/Reverse").gameObject.SetActive(true);
                        carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Play();
                        // Stopping the named coroutine first keeps a second ChangingGear from
                        // running beside one already in progress.
                        carController.StopCoroutine("ChangingGear");
                        carController.StartCoroutine("ChangingGear", -1);
                        carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                        if(trailer != null) {
                            trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                        }
                    }
                    else {
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localPosition = new Vector3(1.5f, 11.3f, 0f);
                        GameObject.Find("UI/Controls/Gear/img").GetComponent<RectTransform>().localRotation = Quaternion.Euler(0f, 0f, 0f);
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<Text>().text = "D";
                        GameObject.Find("UI/Controls/Gear/Text").GetComponent<RectTransform>().localPosition = new Vector3(1.4f, 13.9f, 0f);
                        carController.transform.Find("Sounds/Reverse").gameObject.SetActive(false);
                        carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Stop();
                        carController.StopCoroutine("ChangingGear");
                        carController.StartCoroutine("ChangingGear", 0);
                        carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                        if (trailer != null) {
                            trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                        }
                    }
                }
                break;
            }
            case "GearUp": {
                // Ignored while a gear change is running or when already in the top gear; for
                // example, with totalGears 6 the gears are 0 to 5 and a press at 5 does nothing.
                if (carController.changingGear)
                    return;
                if (carController.currentGear == carController.totalGears - 1)
                    return;
                carController.StopCoroutine("ChangingGear");
                carController.StartCoroutine("ChangingGear", carController.currentGear + 1);
                // Any upshift clears the reverse sound and lights on both truck and trailer.
                carController.transform.Find("Sounds/Reverse").gameObject.SetActive(false);
                carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Stop();
                carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                if (trailer != null) {
                    trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(false);
                }
                break;
            }
            case "GearDown": {
                if (carController.changingGear)
                    return;
                else if (carController.currentGear == 0 && carController.direction == -1)
                    return;
                carController.StopCoroutine("ChangingGear");
                carController.StartCoroutine("ChangingGear", carController.currentGear - 1);
                // This tests the gear and direction as seen right after the request, so at gear 0
                // moving forward the step down asks for gear -1, the value the Gear case uses for
                // reverse, and the reverse sound and lights come on.
                if(carController.currentGear == 0 && carController.direction == 1) {
                    carController.transform.Find("Sounds/Reverse").gameObject.SetActive(true);
                    carController.transform.Find("Sounds/Reverse").GetComponent<AudioSource>().Play();
                    carController.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                    if (trailer != null) {
                        trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                    }
                }
                break;
            }
            case "CC": {
                // Cruise control engages only above speed 60. At or below that, CancelCC(true)
                // flashes the warning tint even if it was never on.
                if (carController.speed > 60) {
                    carController.isCCOn = !carController.isCCOn;
                    if (carController.isCCOn) {
                        ccSpeed = carController.speed;
                        GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color = new Color32(0x66, 0xFF, 0x29, 0xC8);
                        // The throttle hold starts at the current share of top speed; for example,
                        // speed 80 with maxspeed 120 gives about 0.67.
                        GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = carController.speed / carController.maxspeed;
                        // Started by name so StopCoroutine("CheckCC") in CancelCC can end it.
                        StartCoroutine("CheckCC");
                    }
                    else {
                        CancelCC(true);
                    }
                }
                else {
                    CancelCC(true);
                }
                break;
            }
            case "StartEngine": {
                carController.KillOrStartEngine(false);
                // The Init component on the main camera is told as well.
                Camera.main.GetComponent<Init>().StartEngine();
                break;
            }
            case "ConnectTrailer": {
                // Coupling steps: hide the connect button and the Static parts, link the joint,
                // place the trailer against the truck's ConnectPoint, make it physical, copy light
                // states, set the coupled flags, then rebind this class and the other dashboard
                // components.
                trailer = GameObject.FindWithTag("Trailer");
                GameObject truck = FindObjectOfType<RCC_CarControllerV3>().gameObject;
                GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject.SetActive(false);
                truck.transform.Find("Static").gameObject.SetActive(false);
                trailer.transform.Find("Static").gameObject.SetActive(false);
                if (GameObject.Find("Truck/Arrow"))
                    GameObject.Find("Truck/Arrow").SetActive(false);
                // The truck briefly takes the trailer's rotation while the joint is linked, so
                // both bodies face the same way at that moment, and then it gets its own rotation
                // back.
                Quaternion truckRotation = truck.transform.rotation;
                truck.transform.rotation = trailer.transform.rotation;
                trailer.GetComponent<ConfigurableJoint>().connectedBody = truck.GetComponent<Rigidbody>();
                // The anchor keeps the ConnectPoint's height and depth but uses 0 for its sideways
                // offset, so it sits on the truck's centre line.
                trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, truck.transform.Find("Static/ConnectPoint").transform.localPosition.y, truck.transform.Find("Static/ConnectPoint").transform.localPosition.z);
                truck.transform.rotation = truckRotation;
                Vector3 cupPos = truck.transform.Find("Static/ConnectPoint").transform.position;
                Vector3 trailerConnectPoint = trailer.transform.Find("Static/ConnectPoint").localPosition;
                // Puts the trailer's origin at the truck's ConnectPoint plus the trailer's own
                // ConnectPoint offset, turned to the trailer's yaw minus 180. For example, at yaw
                // 0 a trailer point of (0, -1, 5) gives the offset (0, 1, 5) turned 180 degrees,
                // which is (0, 1, -5), so the origin is 1 up and 5 toward world -z from the point.
                trailer.transform.position = cupPos + Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0, Mathf.Abs(trailerConnectPoint.y), trailerConnectPoint.z);
                // Only now does the trailer join the physics simulation, after it has been moved
                // into place.
                trailer.GetComponent<Rigidbody>().isKinematic = false;
                Camera.main.GetComponent<Init>().SetNavigation(false, true);
                // The new trailer picks up the truck's current headlight and reverse state, since
                // the earlier toggles only reached a trailer that was already bound.
                if (carController.highBeamHeadLightsOn || carController.lowBeamHeadLightsOn)
                    trailer.transform.Find("Chassis/Lights/Brake").gameObject.SetActive(true);
                if (carController.direction != 1)
                    trailer.transform.Find("Chassis/Lights/Reverse").gameObject.SetActive(true);
                Prefs.IsTrailerContacted = true;
                trailer.GetComponent<RCC_TruckTrailer>().isTrailerConnected = true;
                // Must come after the coupled flag above, because SetButtons binds the trailer
                // indicators only when that flag is set.
                SetButtons();
                GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().SetController();
                // Stores the current fuel gauge reading before the dashboard labels are rebuilt.
                Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
                GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
                Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.SetTrailer();
                // Each body is put to sleep, has its velocity zeroed, then is woken, which clears
                // any motion left over from moving it before it simulates again.
                truck.GetComponent<Rigidbody>().Sleep();
                truck.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                trailer.GetComponent<Rigidbody>().Sleep();
                trailer.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
                truck.GetComponent<Rigidbody>().WakeUp();
                trailer.GetComponent<Rigidbody>().WakeUp();
                break;
            }
            case "FuelRunOut": {
                GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
                // The RepairGas panel is shared with the Wreck case, so old listeners are removed
                // before new ones are added; otherwise one Pay click would run every earlier
                // service delegate too.
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
                // Fuel cost grows with the empty part of the tank. For example, a gauge at 0.25
                // gives (1 - 0.25) * 1080 = 810, shown as Pay 1310 once the 500 fee is added.
                int cost = (int)((1f - Prefs.Fuel) * 1080d);
                GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Watch Video";
                GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<Button>().interactable = true;
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + TsTools.MoneyStr(cost + 500);
                // The delegate captures this click's cost, which GasService charges along with the
                // 500 fee.
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(delegate { GasService(false, cost); });
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(delegate () {
                    RewardedAdsManager adsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                    // The type string tells the rewarded-ad handler which service to grant.
                    adsManager.type = "GasService";
                    adsManager.ShowAd();
                });
                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text = "Call assistance service?\n\n This will cost " + TsTools.MoneyStr(cost) + " fuel and " + TsTools.MoneyStr(500f) + " service fee \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> fuel";
                break;
            }
            case "Wreck": {
                // Same panel flow as FuelRunOut, with the repair service and a damage-based price.
                GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                // Repair cost scales with the stored damage value. For example, TruckDamage 0.4
                // gives (1 - 0.4) * 500 = 300, shown as Pay 800 with the fee.
                int cost = (int)((1f - Prefs.TruckDamage) * 500d);
                GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Watch Video";
                GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<Button>().interactable = true;
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + TsTools.MoneyStr(cost + 500);
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(delegate { RepairService(false, cost); });
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(delegate () {
                    RewardedAdsManager adsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                    adsManager.type = "RepairService";
                    adsManager.ShowAd();
                });
                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text = "Call assistance service?\n\n This will cost " + TsTools.MoneyStr(cost) + " repair and " + TsTools.MoneyStr(500f) + " service fee \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> repair";
                break;
            }
            case "Quit": {
                // The game is saved before the scene is left, and the settings panel's showAd flag
                // is cleared before the Welcome scene loads.
                Camera.main.GetComponent<Init>().SaveGame();
                GameObject.Find("UI/SettingsPanel").GetComponent<OnSettingsEnable>().showAd = false;
                SceneManager.LoadScene("Welcome");
                break;
            }
        }
    }
    /// <summary>
    /// Refuels fully, closes the panel and clears the fuel-out block. The engine is started only if
    /// it is stopped, with isRewarded passed on. Money is charged as cost plus the 500 fee, and
    /// only on the paid path.
    /// </summary>
    public void GasService(bool isRewarded, int cost) {
        if (!carController.engineRunning) {
            carController.KillOrStartEngine(isRewarded);
        }
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 1f;
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
        Prefs.Fuel = 1f;
        if (!isRewarded) {
            // The same total is taken from Money and added to MoneySpent, so the two stay in step.
            Prefs.Money -= cost + 500;
            Prefs.MoneySpent += cost + 500;
        }
        GameObject.Find("UI/DashBoard/Fuel/FuelRunOut").gameObject.SetActive(false);
        isWreckOrFuelOut = false;
    }
    /// <summary>
    /// Mirrors GasService for damage: the damage gauge and the stored value go back to 1, and the
    /// wreck marker is hidden.
    /// </summary>
    public void RepairService(bool isRewarded, int cost) {
        if (!carController.engineRunning) {
            carController.KillOrStartEngine(isRewarded);
        }
        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 1f;
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);
        Prefs.TruckDamage = 1f;
        if (!isRewarded) {
            Prefs.Money -= cost + 500;
            Prefs.MoneySpent += cost + 500;
        }
        GameObject.Find("UI/DashBoard/TruckDamage/Wreck").gameObject.SetActive(false);
        isWreckOrFuelOut = false;
    }
    /// <summary>
    /// With warn true this always flashes, even when cruise control is already off; with warn false
    /// it acts only if cruise control is on.
    /// </summary>
    public void CancelCC(bool warn) {
        if (carController.isCCOn || warn) {
            carController.isCCOn = false;
            // Shows a warning tint at once; _CancelCC restores the neutral tint half a second
            // later.
            GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color = new Color32(0xFF, 0, 0, 0xC8);
            StartCoroutine(_CancelCC());
            StopCoroutine("CheckCC");
        }
    }
    /// <summary>
    /// Resets the tint and, a second time, the flag after a short wait.
    /// </summary>
    IEnumerator _CancelCC() {
        yield return shortWait;
        GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color = new Color32(0xFF, 0xFF, 0xFF, 0xC8);
        carController.isCCOn = false;
    }
    /// <summary>
    /// One pass a second adjusts the throttle hold toward ccSpeed. With ccSpeed 80: at speed 85 the
    /// hold drops by 0.03; at 92 or 75 the last test sets it to speed / maxspeed, so the hold
    /// tracks the actual speed again.
    /// </summary>
    IEnumerator CheckCC() {
        if (carController.speed > ccSpeed + 3) {
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput - 0.03f;
        }
        if (carController.speed < ccSpeed - 3) {
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput + 0.03f;
        }
        if (carController.speed > ccSpeed + 10 || carController.speed < ccSpeed - 3) {
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput = carController.speed / carController.maxspeed;
        }

        // After each wait the check starts itself again by name, so it keeps running until CancelCC
        // stops it.
        yield return longWait;
        StartCoroutine("CheckCC");
    }
    /// <summary>
    /// Every click first clears the tick count, the dashboard and vehicle indicator lights, and all
    /// three button tints, then either cancels or switches the signal.
    /// </summary>
    public void SignalClick(string direction) {
        signalTime = 0;
        leftIndicator.color = Color.white;
        rightIndicator.color = Color.white;
        truckLeftIndicator.SetActive(false);
        truckRightIndicator.SetActive(false);
        if (trailerLeftIndicator) {
            trailerLeftIndicator.SetActive(false);
            trailerRightIndicator.SetActive(false);
        }

        leftIndicatorButton.color = new Color32(255, 255, 255, 200);
        rightIndicatorButton.color = new Color32(255, 255, 255, 200);
        hazardButton.color = new Color32(255, 255, 255, 200);
        // Pressing the active signal again turns it off. Pressing another signal switches over,
        // and the running blink loop picks up the new value because Signal reads the field.
        if (signal == direction) {
            signal = string.Empty;
            blinking = false;
        }
        else {
            if (direction == "left") {
                leftIndicatorButton.color = new Color32(102, 255, 41, 200);
            }
            else if (direction == "right") {
                rightIndicatorButton.color = new Color32(102, 255, 41, 200);
            }
            else if (direction == "hazard") {
                hazardButton.color = new Color32(102, 255, 41, 200);
            }
            signal = direction;
            // StartCoroutine runs LightBlinking at once up to its first wait, which sets blinking
            // to true, so the check below already sees the loop running.
            if (!blinking)
                StartCoroutine("LightBlinking", 0.5f);
        }
        if (blinking) {
            carController.transform.Find("Sounds/Blinker").gameObject.SetActive(true);
            carController.transform.Find("Sounds/Blinker").GetComponent<AudioSource>().Play();

        }
        else {
            // Stopping by name ends only the blink loop; the cruise-control check and its colour
            // reset keep running.
            StopCoroutine("LightBlinking");
            // The blinker sound object is only switched off here; LightBlinking plays and stops
            // its AudioSource during each blink.
            carController.transform.Find("Sounds/Blinker").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Toggles the lights every half second until blinking is cleared. Left and right signals
    /// cancel themselves after 10 ticks, about 5 seconds, by calling SignalClick with the same
    /// signal; hazards blink until clicked again.
    /// </summary>
    IEnumerator LightBlinking(float blinkingTiming) {
        bool blinkOn = true;
        blinking = true;
        while (blinking) {
            if (blinkOn) {
                carController.transform.Find("Sounds/Blinker").GetComponent<AudioSource>().Play();
            }
            else {
                carController.transform.Find("Sounds/Blinker").GetComponent<AudioSource>().Stop();
            }
            Signal(signal, blinkOn);
            blinkOn = !blinkOn;
            signalTime++;
            if (signal != "hazard" && signalTime >= 10) {
                // Because signal equals itself, this call takes the cancel branch: it clears the
                // signal and blinking, and stops this coroutine by name.
                SignalClick(signal);
                blinking = false;
            }
            yield return shortWait;
        }
    }
    /// <summary>
    /// Lights or darkens the icons and the truck and trailer indicators for the current value of
    /// the signal field; it reads that field, not its direction argument, and the two are the same
    /// when called from LightBlinking.
    /// </summary>
    private void Signal(string direction, bool isOn) {
        if (isOn) {
            if (signal == "left") {
                leftIndicator.color = Color.green;
                truckLeftIndicator.SetActive(true);
                if (trailerLeftIndicator) {
                    trailerLeftIndicator.SetActive(true);
                }
            }
            else if (signal == "right") {
                rightIndicator.color = Color.green;
                truckRightIndicator.SetActive(true);
                if (trailerRightIndicator) {
                    trailerRightIndicator.SetActive(true);
                }
            }
            else if (signal == "hazard") {
                // Hazard lights both sides at once, using the same steps as the single-side
                // branches.
                rightIndicator.color = Color.green;
                truckRightIndicator.SetActive(true);
                if (trailerRightIndicator) {
                    trailerRightIndicator.SetActive(true);
                }
                leftIndicator.color = Color.green;
                truckLeftIndicator.SetActive(true);
                if (trailerLeftIndicator) {
                    trailerLeftIndicator.SetActive(true);
                }
            }
        }
        else {
            if (signal == "left") {
                leftIndicator.color = Color.white;
                truckLeftIndicator.SetActive(false);
                if (trailerLeftIndicator) {
                    trailerLeftIndicator.SetActive(false);
                }
            }
            else if (signal == "right") {
                rightIndicator.color = Color.white;
                truckRightIndicator.SetActive(false);
                if (trailerRightIndicator) {
                    trailerRightIndicator.SetActive(false);
                }
            }
            else if (signal == "hazard") {
                leftIndicator.color = Color.white;
                truckLeftIndicator.SetActive(false);
                if (trailerLeftIndicator) {
                    trailerLeftIndicator.SetActive(false);
                }
                rightIndicator.color = Color.white;
                truckRightIndicator.SetActive(false);
                if (trailerRightIndicator) {
                    trailerRightIndicator.SetActive(false);
                }
            }
        }
    }
}
