/*
 * Turns on-screen touch buttons, device tilt and a UI steering wheel into gas, brake and steer
 * values, and writes them each frame to the first RCC_CarControllerV3 found in the scene. It also
 * drives brake lights, the brake material's tint, and the horn, retarder and air-brake sounds from
 * the same button states. Awake runs SetController first, which finds the vehicle, camera,
 * dashboard, lights and audio sources, and disables the component when the settings are not
 * Mobile. Awake then stores the brake and air button positions and applies the saved layout
 * through ChangeController. Update ramps values with Pressing, and bool flags make sounds and
 * light toggles fire on press and release transitions instead of every frame.
 */
using UnityEngine;

/// <summary>
/// Mobile Buttons for mobile input.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Mobile/Mobile Buttons")]
public partial class RCC_MobileButtons : MonoBehaviour {

    /// <summary>
    /// Update reads each button's pressing state every frame. ChangeController reassigns hornButton
    /// to the Horn child of whichever layout is active.
    /// </summary>
    public RCC_UIController gasButton, brakeButton, leftButton, rightButton, handbrakeButton, airButton, hornButton;
    public UnityEngine.UI.Button ccButton, gearButton;
    public SteeringWheel steeringWheel;
    public AudioClip[] airBrakes;
    /// <summary>
    /// sensitivity comes from Prefs in Awake and sets how fast steering ramps in button mode and
    /// how strong tilt is. While carController.isCCOn, ccInput replaces the gas pedal value.
    /// </summary>
    public float sensitivity, ccInput;

    /// <summary>
    /// Stored before any layout change. The button and wheel layouts move the brake and air buttons
    /// back to these local positions after the accelerometer layout has moved them.
    /// </summary>
    private Vector3 orgBrakeButtonPos, orgAirBrakePos;
    private RCC_CarControllerV3 carController;
    private VehicleCameraController vc;
    private GameObject truckBrakeLight, trailerBrakeLight;
    private DashboardButtons db;
    private Material brakeMaterial;
    private AudioSource airBrake, brakeOff, retarder;
    /// <summary>
    /// Pedal and button-steer values stay in 0..1 through Pressing. gyroInput and
    /// steeringWheelInput hold the tilt and wheel steering sources, and all four are summed into
    /// steerInput.
    /// </summary>
    private float gravity, gasInput, brakeInput, leftInput, rightInput, gyroInput, steeringWheelInput;
    /// <summary>
    /// 0 is buttons, 1 is accelerometer, 2 is steering wheel. Update only reads the steering source
    /// that matches this value.
    /// </summary>
    private int controllerType;
    /// <summary>
    /// isBrakeSetOn and isBrakeSetOff stop Brake and BrakeOff from repeating once a fade is
    /// complete. Brake arms playAirBrake, the air-brake sound arms playBrakeOff, and BrakeOff uses
    /// it once.
    /// </summary>
    private bool isHornPlaying, isRetarderPlaying, isAirPlaying, playAirBrake, playBrakeOff, isBrakeSetOn, isBrakeSetOff;

    private void Awake() {

        // A component disabled in the scene skips all setup.
        if (!enabled)
            return;

        // Initial controller setup. Without mobile input it disables this component, and the
        // layouts below stay hidden.
        SetController();
        // SetController may have disabled the component. In that case the layout code below, which
        // needs the lights, dashboard and buttons, is skipped.
        if (!enabled)
            return;

        // Must be read before ChangeController runs, because the accelerometer layout moves these
        // buttons and the other layouts restore these stored values.
        orgBrakeButtonPos = brakeButton.transform.localPosition;
        orgAirBrakePos = airButton.transform.localPosition;
        // ChangeController uses vc and steeringWheel, so it can only run after SetController has
        // set up the scene references.
        ChangeController(Prefs.Controller);

        sensitivity = Prefs.Sensitivity;
        // Release rate of the pedals per second. A released pedal at 1 reaches 0 in about 0.67
        // seconds.
        gravity = 1.5f;

    }

    /// <summary>
    /// Takes the first RCC_CarControllerV3 found and the main camera's VehicleCameraController. If
    /// the controller type is not Mobile, it hides every assigned mobile control (unassigned ones
    /// are skipped), turns off semiAutomaticGear and disables the component. Otherwise it looks up
    /// lights, dashboard, brake material and sounds by fixed hierarchy paths. Each of those paths
    /// must exist, or the chained .gameObject or GetComponent call throws.
    /// </summary>
    public void SetController() {
        // Finding target vehicle.
        carController = FindObjectOfType<RCC_CarControllerV3>();
        vc = Camera.main.transform.GetComponent<VehicleCameraController>();
        // If default setting is not mobile, disabling the script.
        if (RCC_Settings.Instance.controllerType != RCC_Settings.ControllerType.Mobile) {

            carController.semiAutomaticGear = false;
            if (gasButton)
                gasButton.gameObject.SetActive(false);

            if (leftButton)
                leftButton.gameObject.SetActive(false);

            if (rightButton)
                rightButton.gameObject.SetActive(false);

            if (brakeButton)
                brakeButton.gameObject.SetActive(false);

            if (steeringWheel)
                steeringWheel.transform.parent.gameObject.SetActive(false);

            if (handbrakeButton)
                handbrakeButton.gameObject.SetActive(false);

            if (ccButton)
                ccButton.gameObject.SetActive(false);

            if (gearButton)
                gearButton.gameObject.SetActive(false);

            if (airButton)
                airButton.gameObject.SetActive(false);

            // Disabling stops Update. Awake checks enabled right after this call to skip the rest
            // of its setup.
            enabled = false;
            return;

        }


        truckBrakeLight = carController.gameObject.transform.Find("Chassis/Lights/Brake").gameObject;
        // The trailer brake light is only looked up when an object tagged Trailer exists and
        // Prefs.IsTrailerContacted is set. Otherwise it stays null, and every later toggle checks
        // it first.
        if(GameObject.FindWithTag("Trailer") && Prefs.IsTrailerContacted)
            trailerBrakeLight = GameObject.FindWithTag("Trailer").transform.Find("Chassis/Lights/Brake").gameObject;

        db = GameObject.Find("UI/DashBoard").GetComponent<DashboardButtons>();

        // Because this is sharedMaterial, color changes here affect every renderer that uses the
        // material, not just this light.
        brakeMaterial = truckBrakeLight.transform.Find("Brake").GetComponent<MeshRenderer>().sharedMaterial;
        airBrake = carController.transform.Find("Sounds/AirBrake").GetComponent<AudioSource>();
        brakeOff = carController.transform.Find("Sounds/BrakeOff").GetComponent<AudioSource>();
        retarder = carController.transform.Find("Sounds/Retarder").GetComponent<AudioSource>();

        // Turned on only in mobile mode. OnDisable turns it back off.
        carController.semiAutomaticGear = true;

    }

    /// <summary>
    /// Order per frame: ramp the pedals, update lights and sounds, compute the steering source for
    /// the current mode, then write everything to the car.
    /// </summary>
    private void Update() {

        // Mobile gas and brake buttons. Not wheel colliders, just input values.
        gasInput = Pressing(gasInput, gasButton.pressing, .75f, gravity);
        brakeInput = Pressing(brakeInput, brakeButton.pressing, .75f, gravity);

        // One of the two is called every frame. Their flags make them stop changing anything once
        // the fade or the light toggle is done.
        if (brakeButton.pressing)
            Brake(brakeInput);
        else
            BrakeOff(brakeInput);

        Horn(hornButton.pressing);
        // The air-brake sound follows the gas button and the retarder follows the air button.
        AirBrakeSound(gasButton.pressing);
        RetarderSound(airButton.pressing);

        // If standart controller is selected.
        if (controllerType == 0) {

            // Rise rate grows with sensitivity, and release is always 0.4 faster. Example:
            // sensitivity 0.5 gives 0.2 + 1.01 * 0.5 = 0.705 per second rising and 1.105 falling.
            float input = .2f + ((sensitivity + .51f) * .5f);

            // Mobile steering buttons. Not wheel colliders, just input values.
            leftInput = Pressing(leftInput, leftButton.pressing, input, input + .4f);
            rightInput = Pressing(rightInput, rightButton.pressing, input, input + .4f);

        }

        // If accelerometer is selected.
        if (controllerType == 1) {

            float input;

            // Dead zone: tilt between -0.02 and 0.02 on X counts as no steering.
            if (Input.acceleration.x < 0.02 && Input.acceleration.x > -0.02)
                input = 0f;
            else
                input = Input.acceleration.x;

            // Gain grows with the tilt itself. Example: x = 0.1 and sensitivity 0.5 give 0.1 * (1
            // + 1.01 * 3) = 0.403.
            input = input * (Mathf.Abs(Input.acceleration.x) * 10f + (sensitivity + .51f) * 3f);
            // Eases toward the target by deltaTime * 6 per frame, about a tenth of the gap at 60
            // fps, and stays within -1..1.
            gyroInput = Mathf.Clamp(Mathf.Lerp(gyroInput, input, Time.deltaTime * 6f), -1f, 1f);

        }

        if (controllerType == 2) {

            // ChangeController sets this to zero when the mode changes, so an inactive wheel adds
            // nothing to the steering sum.
            steeringWheelInput = steeringWheel.GetClampedValue();

        }

        // Values are only written when the car accepts control and is not AI-driven. Otherwise the
        // car's inputs are left untouched.
        if (carController.canControl && !carController.AIController) {

            carController.gasInput = gasInput;

            if (carController.isCCOn) {

                // While isCCOn, ccInput replaces the pedal value. Speed under 40 or a gas press
                // calls db.CancelCC(true).
                carController.gasInput = ccInput;

                if (carController.speed < 40 || gasButton.pressing)
                    db.CancelCC(true);

            }

            carController.brakeInput = brakeInput;

            // Holding the air button replaces whatever brake value the pedal produced with 0.1.
            if (airButton.pressing)
                carController.brakeInput = .1f;

            // Not clamped here. Example: left 0.5 and right 0 give -0.5 plus any tilt or wheel
            // value.
            carController.steerInput = -leftInput + rightInput + steeringWheelInput + gyroInput;

        }

    }

    /// <summary>
    /// Starts the Sounds/Horn source on the first pressed frame and stops and hides it on the first
    /// released frame. isHornPlaying stops the calls from repeating, and the child is looked up by
    /// path each time.
    /// </summary>
    private void Horn(bool isPressing) {

        if (isPressing) {

            if (!isHornPlaying) {

                carController.transform.Find("Sounds/Horn").gameObject.SetActive (true);
                carController.transform.Find("Sounds/Horn").GetComponent<AudioSource>().Play ();
                isHornPlaying = true;

            }

        } else {

            if (isHornPlaying) {
                
                carController.transform.Find("Sounds/Horn").GetComponent<AudioSource>().Stop ();
                carController.transform.Find("Sounds/Horn").gameObject.SetActive (false);
                isHornPlaying = false;

            }

        }

    }

    /// <summary>
    /// On the first held frame it activates and plays the retarder, calls db.CancelCC(false), shows
    /// the brake lights unless low beams are on, and sets the brake material to full red and alpha.
    /// Volume and pitch then follow speed every held frame. On release it stops the sound and dims
    /// the material to red 0.7 and alpha 0.4.
    /// </summary>
    private void RetarderSound(bool isPressing) {

        if (isPressing) {

            if (!isRetarderPlaying) {

                retarder.gameObject.SetActive(true);
                retarder.Play();
                isRetarderPlaying = true;
                db.CancelCC(false);

                // With low beams on, the brake light objects are left as they are, both here and
                // on release.
                if (!carController.lowBeamHeadLightsOn) {

                    truckBrakeLight.SetActive(true);

                    if (trailerBrakeLight)
                        trailerBrakeLight.SetActive(true);

                }

                Color c = brakeMaterial.color;
                c.r = 1f;
                c.a = 1f;
                brakeMaterial.color = c;

            }

            // Setting volume and pitch of the sound.
            if (carController.isInterior)
                retarder.volume = Mathf.Lerp(0.01f, 0.05f, carController.speed / 100f);
            else
                retarder.volume = Mathf.Lerp(0.3f, .8f, carController.speed / 100f);

            retarder.pitch = Mathf.Lerp(0f, 1.2f, carController.speed / 100f);

        } else {

            if (isRetarderPlaying) {
                
                retarder.Stop ();
                retarder.gameObject.SetActive(false);
                isRetarderPlaying = false;

                Color c = brakeMaterial.color;
                c.r = 0.7f;
                c.a = .4f;
                brakeMaterial.color = c;

                if (!carController.lowBeamHeadLightsOn) {

                    truckBrakeLight.SetActive(false);

                    if (trailerBrakeLight)
                        trailerBrakeLight.SetActive(false);

                }
                

            }
        }

    }

    /// <summary>
    /// Plays only after Brake has armed playAirBrake, so a gas press without an earlier brake press
    /// stays silent. Picks a random clip, so airBrakes must hold at least one. Playing arms
    /// playBrakeOff for BrakeOff.
    /// </summary>
    private void AirBrakeSound(bool isPressing) {

        if (isPressing) {

            if (!isAirPlaying && playAirBrake) {

                airBrake.gameObject.SetActive(true);
                airBrake.clip = airBrakes[Random.Range(0, airBrakes.Length)];
                airBrake.Play();
                isAirPlaying = true;
                playBrakeOff = true;


            }

        } else {

            if (isAirPlaying) {
                
                // Deactivating the object stops the sound. Clearing playAirBrake means the next
                // gas press needs a new brake press first.
                airBrake.gameObject.SetActive (false);
                isAirPlaying = false;
                playAirBrake = false;

            }

        }

    }

    /// <summary>
    /// Called every frame the brake is held. Until isBrakeSetOn is set, it calls
    /// db.CancelCC(false), shows the lights unless low beams are on, and fades the material toward
    /// full red and alpha.
    /// </summary>
    private void Brake(float brakeInput) {

        isBrakeSetOff = false;
        playAirBrake = true;

        if (!isBrakeSetOn) {

            db.CancelCC(false);
            if (!carController.lowBeamHeadLightsOn) {

                truckBrakeLight.SetActive(true);

                if (trailerBrakeLight)
                    trailerBrakeLight.SetActive(true);

            }

            Color c = brakeMaterial.color;
            // deltaTime * 15 is 0.25 at 60 fps, so each frame closes a quarter of the remaining
            // gap.
            c.r = Mathf.Lerp(c.r, 1f, Time.deltaTime * 15f);
            c.a = Mathf.Lerp(c.a, 1f, Time.deltaTime * 15f);
            brakeMaterial.color = c;

            // Exact equality works because Pressing clamps the pedal to 1. After that, the fade
            // and light toggles stop until BrakeOff resets the flag.
            if (brakeInput == 1)
                isBrakeSetOn = true;

        }

    }

    /// <summary>
    /// Fades the material toward red 0.7 and alpha 0.35 until the pedal reaches exactly 0, which
    /// Pressing's clamp makes reachable. From 1 at gravity 1.5 that takes about 0.67 s. At that
    /// point it resets both flags, plays brakeOff once if armed, and hides the lights unless low
    /// beams are on.
    /// </summary>
    private void BrakeOff(float brakeInput) {

        if (!isBrakeSetOff) {

            Color c = brakeMaterial.color;
            c.r = Mathf.Lerp(c.r, 0.7f, Time.deltaTime * 15f);
            c.a = Mathf.Lerp(c.a, .35f, Time.deltaTime * 15f);
            brakeMaterial.color = c;

            if (brakeInput == 0) {
                
                isBrakeSetOn = false;
                isBrakeSetOff = true;

                if (playBrakeOff) {
                    brakeOff.Play();
                    playBrakeOff = false;
                }

                if (!carController.lowBeamHeadLightsOn) {

                    truckBrakeLight.SetActive(false);

                    if (trailerBrakeLight)
                        trailerBrakeLight.SetActive(false);

                }


            }

        }

    }

    /// <summary>
    /// Adds sensitivity per second while pressed and subtracts gravity per second otherwise, then
    /// clamps to 0..1. Example: 0.5 pressed with deltaTime 0.02 and rate 0.75 gives 0.515. Released
    /// with 1.5 it gives 0.47.
    /// </summary>
    private float Pressing(float input, bool pressing, float sensitivity, float gravity) {

        if (pressing) {

            input += Time.deltaTime * sensitivity;

        } else {

            input -= Time.deltaTime * gravity;

        }

        if (input < 0f)
            input = 0f;

        if (input > 1f)
            input = 1f;

        return input;

    }

    /// <summary>
    /// Saves the mode to Prefs, sets the two settings flags for indexes 0 to 2 (other indexes leave
    /// them as they were) and zeroes the tilt and wheel sources and vc.z. It then applies one of
    /// three layouts: steering wheel, accelerometer, or buttons when neither flag is set.
    /// </summary>
    public void ChangeController(int index) {

        Prefs.Controller = index;

        controllerType = index;
        gyroInput = 0f;
        steeringWheelInput = 0f;
        vc.z = 0f;

        switch (index) {

            case 0:

                RCC_Settings.Instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;

                break;

            case 1:

                RCC_Settings.Instance.useAccelerometerForSteering = true;
                RCC_Settings.Instance.useSteeringWheelForSteering = false;

                break;

            case 2:

                RCC_Settings.Instance.useAccelerometerForSteering = false;
                RCC_Settings.Instance.useSteeringWheelForSteering = true;

                break;

        }

        if (controllerType == 1) {

            // ManualGear/Down gets one size and anchored position in mode 1 and another in every
            // other mode. The Vector3 values convert to Vector2, dropping z.
            GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(148, 85, 0);
            GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-119.1f, 121.2f, 0);

        } else {

            GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().sizeDelta = new Vector3(160, 85, 0);
            GameObject.Find("UI/Controls").transform.Find("ManualGear/Down").GetComponent<RectTransform>().anchoredPosition = new Vector3(-294.7f, 42.3f, 0);

        }

        if (RCC_Settings.Instance.useSteeringWheelForSteering) {

            // Keeps the two flags exclusive, so only one of the two layout blocks below runs.
            if (RCC_Settings.Instance.useAccelerometerForSteering)
                RCC_Settings.Instance.useAccelerometerForSteering = false;

            // Only when the wheel was hidden: show it, put the brake and air buttons back at their
            // stored positions, and un-mirror their first children.
            if (!steeringWheel.transform.parent.gameObject.activeInHierarchy) {

                steeringWheel.transform.parent.gameObject.SetActive(true);
                brakeButton.transform.localPosition = orgBrakeButtonPos;
                brakeButton.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
                airButton.transform.localPosition = orgAirBrakePos;
                airButton.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);

            }

            GameObject.Find("UI/Controls/Button").gameObject.SetActive(false);
            GameObject.Find("UI/Controls/Accelerometer").gameObject.SetActive(false);

            if (db) {
                db.leftIndicatorButton = steeringWheel.transform.parent.Find("SignalLeft").GetComponent<UnityEngine.UI.Image>();
                db.rightIndicatorButton = steeringWheel.transform.parent.Find("SignalRight").GetComponent<UnityEngine.UI.Image>();
            }

            // Sets hornButton on the RCC_MobileButtons found on UI/Controls to the Horn inside the
            // wheel layout. Update reads hornButton every frame. "SteeeringWheel" is the hierarchy
            // name used in these paths.
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().hornButton = GameObject.Find("UI/Controls/SteeeringWheel").transform.Find("Horn").GetComponent<RCC_UIController>();
            GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();

        }

        if (RCC_Settings.Instance.useAccelerometerForSteering) {

            if (RCC_Settings.Instance.useSteeringWheelForSteering)
                RCC_Settings.Instance.useSteeringWheelForSteering = false;

            if (steeringWheel.transform.parent.gameObject.activeInHierarchy)
                steeringWheel.transform.parent.gameObject.SetActive(false);

            GameObject.Find("UI/Controls/Button").gameObject.SetActive(false);
            GameObject.Find("UI/Controls/Accelerometer").gameObject.SetActive(true);

            if (db) {
                db.leftIndicatorButton = GameObject.Find("UI/Controls/Accelerometer").transform.Find("SignalLeft").GetComponent<UnityEngine.UI.Image>();
                db.rightIndicatorButton = GameObject.Find("UI/Controls/Accelerometer").transform.Find("SignalRight").GetComponent<UnityEngine.UI.Image>();
            }

            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().hornButton = GameObject.Find("UI/Controls/Accelerometer").transform.Find("Horn").GetComponent<RCC_UIController>();

            // Moves the brake button to the left button's world position and mirrors the brake and
            // air icons with X scale -1. It then places the air button 17.7 local units left of
            // the brake button, keeping its own y and z.
            brakeButton.transform.position = leftButton.transform.position;
            brakeButton.transform.GetChild(0).localScale = new Vector3(-1f, 1f, 1f);
            airButton.transform.GetChild(0).localScale = new Vector3(-1f, 1f, 1f);
            airButton.transform.GetComponent<RectTransform>().localPosition = new Vector3(brakeButton.GetComponent<RectTransform>().localPosition.x - 17.7f, airButton.transform.GetComponent<RectTransform>().localPosition.y, airButton.transform.GetComponent<RectTransform>().localPosition.z);

        }

        if (!RCC_Settings.Instance.useAccelerometerForSteering && !RCC_Settings.Instance.useSteeringWheelForSteering) {
            // The wheel is checked for null here only, because this layout can run without a wheel
            // assigned.
            if (steeringWheel && steeringWheel.transform.parent.gameObject.activeInHierarchy)
                steeringWheel.transform.parent.gameObject.SetActive(false);

            // Restores the positions and icon scales stored in Awake, undoing any move made by the
            // accelerometer layout.
            brakeButton.transform.localPosition = orgBrakeButtonPos;
            airButton.transform.localPosition = orgAirBrakePos;
            brakeButton.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);
            airButton.transform.GetChild(0).localScale = new Vector3(1f, 1f, 1f);

            GameObject.Find("UI/Controls/").transform.Find("Button").gameObject.SetActive(true);
            GameObject.Find("UI/Controls/Accelerometer").gameObject.SetActive(false);
            GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().hornButton = GameObject.Find("UI/Controls/Button").transform.Find("Horn").GetComponent<RCC_UIController>();

            if (db) {
                db.leftIndicatorButton = GameObject.Find("UI/Controls/Button").transform.Find("SignalLeft").GetComponent<UnityEngine.UI.Image>();
                db.rightIndicatorButton = GameObject.Find("UI/Controls/Button").transform.Find("SignalRight").GetComponent<UnityEngine.UI.Image>();
            }
        }

    }

    private void OnDisable() {

        // Sets back the gear mode that SetController turned on, unless the car was never found or
        // has been destroyed.
        if (carController)
            carController.semiAutomaticGear = false;

    }

}
