/*
 * Tests the in-game dashboard and controls of the Renault: gauges, the gear display, the clock,
 * the camera and headlight buttons and cruise control. Each test builds a fresh game with Drive,
 * then acts through held or clicked UI paths and by forcing the truck's velocity, and reads back
 * the car controller, Prefs and the UI.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DashboardTests
{
    /// <summary>
    /// Loads the Game scene, starts the engine with waits before and after, and returns the first
    /// car controller found, which the tests treat as the driven truck.
    /// </summary>
    static RCC_CarControllerV3 Drive()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 3", "click UI/StartEngine", "wait 6");
        return Object.FindObjectOfType<RCC_CarControllerV3>();
    }

    [Fact]
    public void GaugesShowTheDrivenTruck()
    {
        var car = Drive();
        Assert.Equal("active, turned 88.6", Show("UI/DashBoard/RPM/Needle"));
        // Held gas ramps the input rather than jumping: about 0.76 after one second and full after
        // 1.4.
        Run("hold UI/Controls/Gas on", "wait 1");
        Assert.Equal(0.76f, car.gasInput, 2);
        Run("wait 0.4");
        Assert.Equal(1f, car.gasInput);
        Assert.Equal("active", Show("UI/DashBoard/RPM/Needle"));
        // 20 m/s is 72 km/h, which the speed text shows and which the gearbox has in second gear.
        Run("hold UI/Controls/Gas off", "velocity Truck/Renault 0 0 20", "wait 0.2");
        Assert.Equal("active, text \"72\"", Show("UI/DashBoard/RPM/Speed"));
        Assert.Equal("active, turned 20.8", Show("UI/DashBoard/RPM/KmhNeedle"));
        Assert.Equal("active, text \"D2\"", Show("UI/DashBoard/RPM/Gear"));
        // Clicking Gear passes through N before R: neutral 0.2 s after the click and reverse by
        // 0.5 s.
        Run("click UI/Controls/Gear", "wait 0.2");
        Assert.Equal("active, text \"N\"", Show("UI/DashBoard/RPM/Gear"));
        Run("wait 0.3");
        Assert.Equal("active, text \"R\"", Show("UI/DashBoard/RPM/Gear"));
        // After a further 7 s the clock must show the sky cycle's current hour with two-digit
        // minutes.
        Run("wait 7");
        float hour = Object.FindObjectOfType<TOD_Sky>().Cycle.Hour;
        Assert.Matches("^" + (int)hour + ":[0-5][0-9]$", Text("UI/DashBoard/BottomBg/Hour"));
    }

    [Fact]
    public void CameraButtonCyclesTheModesAndEachFollowsTheTruck()
    {
        Drive();
        Transform cam = Camera.main.transform, truck = GameObject.Find("Truck/Renault").transform;
        foreach (var (label, mode) in new[] { ("2/3", VehicleCameraController.Mode.LookAt), ("3/3", VehicleCameraController.Mode.AttachTo),
            ("1/3", VehicleCameraController.Mode.MouseOrbit) })
        {
            // Each click moves to the next mode, starting from MouseOrbit: the label shows its
            // place of three and Prefs.Camera stores the enum value.
            Run("click UI/DashBoard/Change Camera Button");
            Assert.Equal(label, Text("UI/DashBoard/Change Camera Button/Text"));
            Assert.Equal((int)mode, Prefs.Camera);
            Run("velocity Truck/Renault 0 0 20", "wait 1");
            // After one second at 20 m/s, LookAt must face the truck, AttachTo must sit on the
            // truck's CameraPos child and MouseOrbit must trail 9 to 10 m behind along z.
            if (mode == VehicleCameraController.Mode.LookAt)
                Assert.True(Vector3.Distance(cam.forward, (truck.position - cam.position).normalized) < 0.01f);
            else if (mode == VehicleCameraController.Mode.AttachTo)
                Assert.Equal(truck.Find("CameraPos").position, cam.position);
            else
                Assert.InRange(truck.position.z - cam.position.z, 9f, 10f);
        }
    }

    [Fact]
    public void HeadlightButtonStepsOffLowHighOff()
    {
        var car = Drive();
        var head = GameObject.Find("Truck/Renault/Chassis/Lights/HeadLight");
        // Three clicks go low beam, low plus high, then off; the button colour and the projector's
        // far clip (50 for low, 90 for high, left at 90 when off) follow each step.
        foreach (var (low, high, colour, far) in new[] { (true, false, Color.green, 50f), (true, true, Color.cyan, 90f), (false, false, Color.white, 90f) })
        {
            Run("click UI/DashBoard/Headlights Button");
            Assert.Equal((low, high), (car.lowBeamHeadLightsOn, car.highBeamHeadLightsOn));
            Assert.Equal(colour, GameObject.Find("UI/DashBoard/Headlights Button").GetComponent<Image>().color);
            Assert.Equal(low, Shown("Truck/Renault/Chassis/Lights/HeadLight"));
            Assert.Equal(far, head.transform.Find("Projector").GetComponent<Projector>().farClipPlane);
        }
    }

    // Speeds in m/s: 16.5 is 59.4 km/h, 17 is 61.2, 11.5 is 41.4, 10.8 is 38.9.
    [Theory]
    [InlineData(16.5f, 16.5f, false, false, false)]
    [InlineData(17f, 11.5f, false, false, true)]
    [InlineData(17f, 10.8f, false, false, false)]
    [InlineData(17f, 17f, true, false, false)]
    [InlineData(17f, 17f, true, true, false)]
    public void CruiseControlEngagesAbove60AndBrakingOrBelow40CancelsIt(float speed, float later, bool brake, bool headlights, bool on)
    {
        // Rows: holding 59.4 km/h never engages; engaging at 61.2 then slowing to 41.4 keeps it
        // on, to 38.9 cancels it; holding the brake cancels it, with or without headlights.
        var car = Drive();
        if (headlights) Run("click UI/DashBoard/Headlights Button");
        // Invariant formatting keeps 16.5 from being written with a comma in other cultures, which
        // the velocity command would not read as the same number.
        Run(System.FormattableString.Invariant($"velocity Truck/Renault 0 0 {speed}"), "wait 0.2", "click UI/Controls/CC", System.FormattableString.Invariant($"velocity Truck/Renault 0 0 {later}"));
        if (brake) Run("hold UI/Controls/Brake on");
        Run("wait 1");
        Assert.Equal(on, car.isCCOn);
        // Green when engaged and white when off, with the same 0xC8 alpha.
        Assert.Equal(on ? new Color32(0x66, 0xFF, 0x29, 0xC8) : new Color32(0xFF, 0xFF, 0xFF, 0xC8), GameObject.Find("UI/Controls/CC/CC").GetComponent<Image>().color);
    }

    [Fact]
    public void CancelledCruiseControlLeavesTheThrottleAlone()
    {
        Drive();
        // Two clicks turn cruise on and off again; after 2 s at a new speed the CC input must
        // still be 0.51 to three decimals, not adjusted by the cancelled cruise.
        Run("velocity Truck/Renault 0 0 17", "wait 0.2", "click UI/Controls/CC", "click UI/Controls/CC", "velocity Truck/Renault 0 0 20", "wait 2");
        Assert.Equal(0.51f, GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput, 3);
    }

    [Fact]
    public void AnEndingTurnSignalLeavesCruiseControlHoldingTheSpeed()
    {
        Drive();
        // Cruise is set at 30 m/s and the left signal runs and ends during the 6 s wait; two
        // seconds at 20 m/s must then bring the CC input to 0.6.
        Run("velocity Truck/Renault 0 0 30", "wait 0.2", "click UI/Controls/CC", "click UI/Controls/SteeeringWheel/SignalLeft", "wait 6",
            "velocity Truck/Renault 0 0 20", "wait 2");
        Assert.Equal(0.6f, GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ccInput, 3);
    }
}
