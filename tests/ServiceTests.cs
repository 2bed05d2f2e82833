/*
 * Damage and service tests: Start brings up the Game scene with the given health and fuel, the
 * engine on and a traffic car parked behind the truck, and Hit reverses the truck into that car at
 * a chosen speed. The tests check the health and fuel gauges and Prefs after crashes and trailer
 * knocks. They also check paid and video services at the station and at the roadside, and towing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Radial for truck health; its fill is checked alongside Prefs.TruckDamage, where 1 is full
    /// and 0 is a wreck.
    /// </summary>
    const string Gauge = "UI/DashBoard/TruckDamage/Radial";

    // A started game with the saved truck health and fuel, engine on, a traffic car stopped by its sensor behind the truck.
    static void Start(float damage = 1, float fuel = 1)
    {
        GameHost.Setup(null, 1);
        Prefs.TruckDamage = damage;
        Prefs.Fuel = fuel;
        // Car1 is placed at (-20, 0, -105) and stopped, so Hit's start at (-20, 0, -95) is 10
        // units in front of it.
        Run("scene Game", "wait 2", "click UI/StartEngine", "move TrafficCarsContainer/Car1 -20 0 -105 0", "velocity TrafficCarsContainer/Car1 0 0 0", "wait 1");
    }

    static void Hit(float speed)
    {
        // The truck moves along -z at the given speed for 20 frames and is then stopped; the
        // health lost depends on that speed.
        Run("move Truck/Renault -20 0 -95", "velocity Truck/Renault 0 0 -" + speed, "frames 20", "velocity Truck/Renault 0 0 0");
    }

    /// <summary>
    /// Engine state of the first RCC car controller found in the scene.
    /// </summary>
    static bool Engine { get { return Object.FindObjectOfType<RCC_CarControllerV3>().engineRunning; } }

    [Fact]
    public void CrashThenRepairAtTheStation()
    {
        Start();
        // From full health, a hit at 240 leaves 0.7.
        Hit(240);
        Assert.Equal("active, fill 0.70", Show(Gauge));
        Assert.Equal(0.7f, Prefs.TruckDamage, 3);
        Run("move Truck/Renault 80 0 60");
        // Repairing from 0.7 is quoted at € 450, and paying takes 10000 down to 9550.
        Assert.Equal("Pay € 450", Text("UI/RepairGas/Bg/Pay/Text"));
        Run("click UI/RepairGas/Bg/Pay");
        Assert.Equal(1f, Fill(Gauge));
        Assert.Equal(1f, Prefs.TruckDamage);
        Assert.Equal(10000 - 450, Prefs.Money);
        Assert.Equal("Truck\r\nRepaired!", Text("UI/DashBoard/TruckDamage/Message/Image/Text"));
        // The Repaired message is gone after just over 3 seconds.
        Run("wait 3.1");
        Assert.False(Shown("UI/DashBoard/TruckDamage/Message"));
    }

    [Theory]
    [InlineData(1f, 40f, 0.95f, false)]
    [InlineData(0.5f, 200f, 0.25f, true)]
    [InlineData(0.3f, 220f, 0f, false)]
    public void ACrashTakesImpactOver800AndWrecksAtTheLastSliver(float health, float speed, float left, bool warned)
    {
        Start(health);
        Hit(speed);
        Assert.Equal(left, Fill(Gauge), 3);
        Assert.Equal(left, Prefs.TruckDamage, 3);
        Assert.Equal(warned, Shown("UI/DashBoard/TruckDamage/Message"));
        Assert.Equal(left == 0, Shown("UI/DashBoard/TruckDamage/Wreck"));
        Assert.Equal(left != 0, Engine);
        Assert.Equal(left == 0, GameObject.Find("UI/DashBoard").GetComponent<DashboardButtons>().isWreckOrFuelOut);
    }

    [Fact]
    public void RoadContactTakesNothingAndHitsWithinThreeSecondsOfACrashTakeNothing()
    {
        Start();
        // Setting the truck on the road at y -1 for five frames costs no health.
        Run("move Truck/Renault -20 -1 -80", "frames 5");
        Assert.Equal(1f, Fill(Gauge));
        Hit(240);
        // A second hit right after the first takes nothing; after 3 seconds a third hit takes 0.7
        // down to 0.4.
        Hit(240);
        Assert.Equal(0.7f, Fill(Gauge), 3);
        Run("wait 3");
        Hit(240);
        Assert.Equal(0.4f, Fill(Gauge), 3);
    }

    [Theory]
    [InlineData(50f, 0.95f)]
    [InlineData(3f, 1f)]
    public void TrailerHitsOver3LowerTheCargoAndShowIt(float speed, float cargo)
    {
        Start();
        const string jobs = "UI/SettingsPanel/Navigation/Jobs/";
        // Takes the first job from the NoJob board, resumes, then moves the truck to (20, 0, -84)
        // and drives it along -z at the given speed for 2.5 seconds.
        Run("click UI/Pause", "click UI/SettingsPanel/Header/Navigation", "click UI/SettingsPanel/Navigation/Panel/NoJob/Button",
            "click " + jobs + "ScrollView/Viewport/Content/Job1", "click " + jobs + "GetJob/Button", "click " + jobs + "Warn/Sure/Yes",
            "click UI/SettingsPanel/Header/Resume", "wait 3", "move Truck/Renault 20 0 -84", "velocity Truck/Renault 0 0 -" + speed, "wait 2.5");
        // At 50 the cargo drops to 0.95 and CargoDamage replaces the CurrentJob label; at 3 the
        // cargo stays at 1.
        Assert.Equal(cargo, Prefs.TrailerDamage, 3);
        Assert.Equal(cargo < 1, Shown("UI/DashBoard/BottomBg/CargoDamage"));
        Assert.Equal(cargo == 1, Shown("UI/DashBoard/BottomBg/CurrentJob"));
    }

    // The price on the Pay or Yes button is what is charged; a watched video does the same for free.
    [Theory]
    [InlineData("station repair video", null, 0)]
    [InlineData("station gas", "Pay € 800", 800)]
    [InlineData("roadside wreck", "Pay € 1.000", 1000)]
    [InlineData("roadside fuel", "Pay € 1.575", 1575)]
    [InlineData("roadside fuel video", null, 0)]
    [InlineData("tow", "Pay € 500", 500)]
    [InlineData("tow video", null, 0)]
    public void ServicesChargeTheQuotedPrice(string service, string quote, int charge)
    {
        // The service name picks the gauge (fuel for gas or fuel), the panel (RescueMenu for tow,
        // RepairGas otherwise) and the button (Video or Yes for tow, Watch or Pay otherwise).
        bool video = service.EndsWith("video");
        string gauge = service.Contains("gas") || service.Contains("fuel") ? "UI/DashBoard/Fuel/Radial" : Gauge;
        string panel = service.StartsWith("tow") ? "UI/RescueMenu/Window/" : "UI/RepairGas/Bg/";
        string pay = panel + (service.StartsWith("tow") ? (video ? "Video" : "Yes") : video ? "Watch" : "Pay");
        if (service.StartsWith("station"))
        {
            // At the station the truck has 0.6 health and 0.5 fuel; the gas point is at (100, 0,
            // 60) and repair at (80, 0, 60).
            Start(0.6f, 0.5f);
            Run(service.Contains("gas") ? "move Truck/Renault 100 0 60" : "move Truck/Renault 80 0 60");
        }
        else if (service.StartsWith("tow"))
        {
            Start();
            // A tow asked for at (-900, 0, -50) freezes time; paying must move the truck to
            // Paris's spawn and set time back to 1.
            Run("move Truck/Renault -900 0 -50", "click UI/DashBoard/Tow Button");
            Assert.Equal(0f, Time.timeScale);
        }
        else if (service.Contains("wreck"))
        {
            // At 0.1 health, a hit at 240 wrecks the truck.
            Start(0.1f);
            Hit(240);
            Run("click UI/DashBoard/TruckDamage/Wreck");
        }
        else
        {
            // With 0.012 fuel, driving at 6 for 14 seconds empties the tank.
            Start(1, 0.012f);
            Run("velocity Truck/Renault 0 0 6", "wait 14", "velocity Truck/Renault 0 0 0", "click UI/DashBoard/Fuel/FuelRunOut");
        }
        if (quote != null) Assert.Equal(quote, Text(pay + "/Text"));
        Run("click " + pay, "frames 2");
        // Every case starts from 10000 money, so the charge is taken from that and added to
        // MoneySpent; video cases charge 0.
        Assert.Equal(10000 - charge, Prefs.Money);
        Assert.Equal(charge, Prefs.MoneySpent);
        if (service.StartsWith("tow"))
        {
            Assert.Equal(GameObject.Find("Areas/SpawnPoints/Paris/TruckSpawn").transform.position, GameObject.Find("Truck/Renault").transform.position);
            Assert.Equal(1f, Time.timeScale);
            return;
        }
        Assert.Equal(1f, Fill(gauge));
        Assert.False(Shown("UI/RepairGas"));
        if (service.StartsWith("roadside"))
        {
            Assert.False(Shown(gauge.Replace("Radial", service.Contains("fuel") ? "FuelRunOut" : "Wreck")));
            Assert.True(Engine);
            Assert.False(GameObject.Find("UI/DashBoard").GetComponent<DashboardButtons>().isWreckOrFuelOut);
            // The served truck runs dry or breaks down again (after the dashboard's 7-second check has seen the full gauge).
            Run("wait 7.5", "move TrafficCarsContainer/Car1 -20 0 -105 0", "velocity TrafficCarsContainer/Car1 0 0 0");
            // The gauge is set low again so the served truck fails once more after one more run or
            // hit.
            GameObject.Find(gauge).GetComponent<Image>().fillAmount = service.Contains("fuel") ? 0.012f : 0.1f;
            if (service.Contains("fuel")) Run("velocity Truck/Renault 0 0 6", "wait 14", "velocity Truck/Renault 0 0 0"); else Hit(240);
            Assert.True(Shown(gauge.Replace("Radial", service.Contains("fuel") ? "FuelRunOut" : "Wreck")));
            Assert.False(Engine);
        }
    }
}
