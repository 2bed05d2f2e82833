/*
 * Checks camera, rendering, animation and vehicle-library helpers in the Game scene. Each test
 * starts the scene through Game and then drives it with touch, hold, move and frame commands. Some
 * tests attach components or build bare GameObjects to exercise a helper on its own. FogProbe
 * records the fog setting while one camera renders, so per-camera render state can be asserted
 * after the frame.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VisualsTests
{
    /// <summary>
    /// OnPreRender runs just before this camera renders, so the field holds the fog value that
    /// applied to the menu map, whatever fog is set to afterwards.
    /// </summary>
    class FogProbe : MonoBehaviour { public bool fogWhileRendering = true; void OnPreRender() { fogWhileRendering = RenderSettings.fog; } }

    /// <summary>
    /// Shared start: fresh host, Game scene, one second of running, then the test's own commands.
    /// </summary>
    static void Game(params string[] commands)
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 1");
        Run(commands);
    }

    [Fact]
    public void TheJobBoardMapPansWithinItsLimitsOnlyAfterAPressAndZoomsWithTwoFingers()
    {
        Game("click UI/Pause", "click UI/SettingsPanel/Header/Navigation");
        Transform cam = GameObject.Find("Assets/MenuNavigation/NavCam").transform;
        Run("touch 500 500", "touch 400 450");
        // Without a press on the map first, dragging does not move the camera from (1039, -1065,
        // -100).
        Assert.Equal(new Vector3(1039, -1065, -100), cam.localPosition);
        string map = "UI/SettingsPanel/Navigation/Nav/RawImage";
        Run("touch off", "hold " + map + " on", "touch 500 500", "touch 400 450");
        // With the map held, a drag of (-100, -50) pixels moves the camera by (+10, +5): the pan
        // runs against the finger at a tenth of its distance.
        Assert.Equal(new Vector3(1049, -1060, -100), cam.localPosition);
        Run("touch 5000 450", "wait 1");
        // Dragging far to the right and waiting a second leaves x at 950 - 10/60 × 100 × 7 ≈
        // 833.33, checked to 2 decimals.
        Assert.Equal(950 - (80 - 70) / 60f * 100 * 7, cam.localPosition.x, 2);
        Run("touch off", "touch 900 500 1100 500", "touch 800 500 1200 500");
        // Two touches that spread from 200 to 400 pixels apart leave the field of view at 20.
        Assert.Equal(20, cam.Find("MenuNavCam").GetComponent<Camera>().fieldOfView);
    }

    [Fact]
    public void MinimapFollowsTheTruckMenuMapRendersWithoutFogMirrorsFlipWhileDrivableAndFpsShows()
    {
        Game();
        var menuCam = GameObject.Find("Assets/MenuNavigation/NavCam/MenuNavCam").AddComponent<FogProbe>();
        RenderSettings.fog = true;
        Transform truck = GameObject.Find("Truck/Renault").transform, nav = GameObject.Find("Truck/Camera").transform;
        var mirror = truck.Find("Chassis/Head/Interior/Mirror").GetComponent<Camera>();
        // Truck moved to (100, 0, 50) with a 90 turn; two seconds later the minimap camera is
        // within 0.1 of (90, 80, 50).
        Run("move Truck/Renault 100 0 50 90", "wait 2");
        Assert.InRange((nav.position - new Vector3(90, 80, 50)).magnitude, 0, 0.1f);
        // Fog is still on globally, yet it was off while the menu map camera rendered, so the
        // switch is undone after that camera.
        Assert.True(RenderSettings.fog && !menuCam.fogWhileRendering);
        // A -1 in element [0,0] mirrors the image sideways. Culling inversion is off again outside
        // the mirror's render.
        Assert.True(mirror.enabled && mirror.projectionMatrix[0, 0] == -1 && !GL.invertCulling);
        truck.GetComponent<RCC_CarControllerV3>().canControl = false;
        Run("frames 1");
        // Turning off canControl disables the mirror camera on the next frame.
        Assert.False(mirror.enabled);
        Assert.Matches("^[0-9]+ FPS$", Text("UI/FPS"));
    }

    [Fact]
    public void AOneFingerDragOrbitsThePreviewTruckWithinTheAngleLimits()
    {
        Game("click UI/Pause", "click UI/SettingsPanel/Header/Garage", "click UI/SettingsPanel/Garage/Customize");
        Run("touch 500 500", "touch 700 400");
        Transform cam = GameObject.Find("Assets/TruckDetail/Camera").transform, truck = GameObject.Find("Assets/TruckDetail").transform.GetChild(1);
        // A drag of (+200, -100) leaves the orbit camera at a pitch of 60 and a yaw of 480.
        Assert.Equal(Quaternion.Euler(60, 480, 0), cam.rotation);
        // The camera sits on its rotation applied to (0, 1, -9) from the preview truck, so it
        // keeps the same distance while orbiting.
        Assert.Equal(Quaternion.Euler(60, 480, 0) * new Vector3(0, 1, -9) + truck.position, cam.position);
    }

    [Fact]
    public void TheBodyLeansAndTheDriverSteersReversesAndFlinchesWithTheTruck()
    {
        Game();
        // Controller 0 is selected so the on-screen Right button steers.
        Object.FindObjectOfType<RCC_MobileButtons>().ChangeController(0);
        GameObject truck = GameObject.Find("Truck/Renault");
        truck.GetComponent<Rigidbody>().angularVelocity = new Vector3(1, 1, 0);
        // Holding Right, setting a backward velocity and moving Car1 to (-20, 0, -95) set the
        // Steer, Reversing and Danger animator values in one frame.
        Run("hold UI/Controls/Button/Right on", "frames 10", "velocity Truck/Renault 0 0 -8", "move TrafficCarsContainer/Car1 -20 0 -95", "frames 1");
        var driver = truck.transform.Find("Chassis/Head/Interior/Driver").GetComponent<Animator>();
        Assert.True(driver.GetFloat("Steer") > 0);
        Assert.True(driver.GetBool("Reversing"));
        Assert.True(driver.GetBool("Danger"));
        Run("wait 1");
        Vector3 lean = truck.transform.Find("Chassis").localEulerAngles;
        // The body pitch settles near 3 degrees.
        Assert.Equal(3, lean.x, 1);
        // DeltaAngle turns a stored angle such as 357 into -3, so the roll is compared as a signed
        // value.
        Assert.Equal(-3, Mathf.DeltaAngle(0, lean.z), 1);
        Assert.False(driver.GetBool("Danger"));
    }

    [Fact]
    public void TheVehicleLibrarysHelpersBuildSkidMarksAndSoundsAndSteadyTheHoodCamera()
    {
        Game();
        var skid = Object.FindObjectOfType<RCC_Skidmarks>();
        int first = skid.AddSkidMark(new Vector3(0, 0, 0), Vector3.up, 0.5f, -1);
        skid.AddSkidMark(new Vector3(0, 0, 1), Vector3.up, 2f, first);
        // A negative intensity adds no mark and returns -1.
        Assert.Equal(-1, skid.AddSkidMark(Vector3.zero, Vector3.up, -1f, first));
        Run("frames 1");
        Mesh mesh = skid.GetComponent<MeshFilter>().mesh;
        // Intensities 0.5 and 2 give vertex alphas 0.5, 0.5, 1, 1, so the second mark is capped at
        // 1 and each mark writes two vertices.
        Assert.Equal(new[] { 0.5f, 0.5f, 1f, 1f }, System.Array.ConvertAll(mesh.colors, c => c.a));
        // With the first mark at the origin and its normal up, vertex 1 sits at (0.15, 0.02, 0).
        Assert.Equal(new Vector3(0.15f, 0.02f, 0), mesh.vertices[1]);

        GameObject truck = GameObject.Find("Truck/Renault");
        var horn = RCC_CreateAudioSource.NewAudioSource(truck, "Horn", 0, 0, 0.5f, AudioClip.Create("Horn", 44100, 1, 44100, false), true, true, false);
        RCC_CreateAudioSource.NewHighPassFilter(horn, 2000, 3);
        // The new source goes under the truck's "All Audio Sources" child, starts playing and is
        // fully 2D.
        Assert.True(horn.transform.parent == truck.transform.Find("All Audio Sources") && horn.isPlaying && horn.spatialBlend == 0);
        Assert.Equal(2000, horn.GetComponent<AudioHighPassFilter>().cutoffFrequency);

        var hood = truck.AddComponent<RCC_HoodCamera>();
        Run("frames 3");
        // Set after the hood camera has run three frames, so only the FixShake call below can turn
        // it back to Interpolate.
        truck.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Extrapolate;
        hood.FixShake();
        Run("frames 3");
        Assert.Equal(RigidbodyInterpolation.Interpolate, truck.GetComponent<Rigidbody>().interpolation);
        var bare = new GameObject("Hood");
        // This object has no Rigidbody at first; one is added three frames later.
        bare.AddComponent<RCC_HoodCamera>();
        Run("frames 3");
        bare.AddComponent<Rigidbody>();
        Run("frames 10");
        // Ten frames after the Rigidbody appears, the hood camera has set Interpolate on it too.
        Assert.Equal(RigidbodyInterpolation.Interpolate, bare.GetComponent<Rigidbody>().interpolation);
    }

    [Fact]
    public void LampShadowSuspensionArmHudColoursAndSampleWheelFollowTheirSource()
    {
        Game("click UI/DashBoard/Headlights Button");
        Transform truck = GameObject.Find("Truck/Renault").transform;
        Material lamp = truck.Find("Chassis/Lights/HeadLight/Head").GetComponent<MeshRenderer>().materials[0];
        // With the headlights switched on, the lamp mesh glows white.
        Assert.Equal(Color.white, lamp.GetColor("_EmissionColor"));
        truck.Find("Chassis/Lights/HeadLight").GetComponent<Light>().enabled = false;

        Transform shadow = truck.Find("Chassis/Shadow").gameObject.AddComponent<RCC_ShadowRotConst>().transform;
        var arm = new GameObject("Arm").AddComponent<RCC_SuspensionArm>();
        arm.transform.SetParent(truck.Find("Chassis"), false);
        arm.wheelcollider = truck.Find("Wheel Colliders/RL").GetComponent<WheelCollider>();
        arm.angleFactor = 100;
        Run("move Truck/Renault -20 0 -95 90");
        // With angleFactor 100, a wheel centre raised by 0.05 gives an arm pitch of 0.05 × 100 = 5
        // degrees.
        arm.wheelcollider.center = new Vector3(0, 0.05f, 0);
        Run("frames 3");
        // Disabling the light source turns the lamp's emission to fully transparent black.
        Assert.Equal(new Color(0, 0, 0, 0), lamp.GetColor("_EmissionColor"));
        // The shadow keeps world rotation (90, 90, 0) after the truck is turned.
        Assert.True(Quaternion.Euler(90, 90, 0) == shadow.rotation);
        Assert.Equal(5, arm.transform.localEulerAngles.x, 2);

        var hud = new GameObject("Hud").AddComponent<Image>();
        hud.color = new Color(1, 1, 1, 0.4f);
        var panel = new GameObject("HudColors");
        // Unity holds back Awake and OnEnable for components added to an inactive object, so
        // RCC_DashboardColors first sees its sliders and huds once they are assigned.
        panel.SetActive(false);
        var colours = panel.AddComponent<RCC_DashboardColors>();
        colours.huds = new[] { hud };
        Slider[] rgb = { colours.hudColor_R = panel.AddComponent<Slider>(), colours.hudColor_G = new GameObject("G").AddComponent<Slider>(), colours.hudColor_B = new GameObject("B").AddComponent<Slider>() };
        panel.SetActive(true);
        // Blue stays at 0, so the HUD turns (1, 0.5, 0) while keeping its 0.4 alpha.
        rgb[0].value = 1; rgb[1].value = 0.5f;

        var wheel = new GameObject("Wheel").AddComponent<Rigidbody>();
        var sample = wheel.gameObject.AddComponent<ExampleWheelController>();
        sample.motionVectorRenderer = wheel.gameObject.AddComponent<MeshRenderer>();
        sample.motionVectorRenderer.sharedMaterial = new Material(Shader.Find("Standard"));
        Run("frames 1");
        Assert.Equal(new Color(1, 0.5f, 0, 0.4f), hud.color);
        wheel.angularVelocity = new Vector3(-40, 0, 0);
        Run("frames 1");
        // An angular velocity of -40 about x gives a motion amount of 0.25.
        Assert.Equal(0.25f, sample.motionVectorRenderer.material.GetFloat("_MotionAmount"));
    }
}
