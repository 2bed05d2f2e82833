/*
 * Tests a delivery job from taking it to being paid: each test saves a job with Job, loads the
 * Game scene and moves the truck or trailer to fixed world positions, then checks the trailer
 * arrow, hitching, the distance left, the Autopark parking check, the job done panel with its pay
 * and XP, and what Prefs holds afterwards.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DeliveryTests
{
    [Fact]
    public void TakenJobIsHitchedFollowedParkedAndPaid()
    {
        GameHost.Setup(null, 1);
        Job("Berlin", "Paris", 1050, 10000, false);
        Run("scene Game", "wait 2", "move Truck/Renault -20 0 -200", "wait 1");
        Assert.True(Shown("Truck/Arrow"));
        // At (20, 0, -87.9) the trailer can be hitched, which hides the guiding arrow and widens
        // the orbit camera to 8.
        Run("move Truck/Renault 20 0 -87.9", "wait 1", "click UI/Controls/ConnectTrailer", "wait 2");
        Assert.True(Prefs.IsTrailerContacted);
        Assert.False(Shown("Truck/Arrow"));
        Assert.Equal(8f, Camera.main.GetComponent<VehicleCameraController>().mouseOrbit._distance);
        // Two moves along the route leave 905 of the job's 1050 km.
        Run("move Truck/Renault -53 3 -53", "wait 4", "move Truck/Renault -106 3 -106", "wait 8");
        Assert.Equal("905 KM", Text("UI/DashBoard/Nav/Text/KmLeft"));
        Run("move Truck/Renault -1000 0 -80", "wait 1");
        Assert.True(Shown("UI/Autopark/Bg/Button"));
        // The trailer at yaw 0 is reported wrong; turned to 180 it is accepted and the job
        // completes.
        Run("move Truck/CurtainSide -1000 0 -55 0", "wait 1");
        Assert.True(Shown("UI/Autopark/Bg/Wrong"));
        Run("move Truck/CurtainSide -1000 0 -55 180", "wait 1");
        // Reward 10000 plus 100 for parking and no damage make 10100; from the starting 10000
        // money reaches 20100, and the XP raises the level to 2.
        Assert.Equal(new[] { "€ 10.000", "€ 100", "€ 0,00", "€ 10.100", "1.767 XP" },
            new[] { "Reward", "Park", "Damage", "Total", "TotalXP" }.Select(t => Text("UI/JobDone/Panel/Content/" + t)));
        Assert.Equal((20100f, 2, 766, 1, 10100f), (Prefs.Money, Prefs.Level, Prefs.Xp, Prefs.CompetedJobs, Prefs.MoneyEarnt));
        Assert.InRange(Prefs.DistanceDriven, 1040, 1059);
        Assert.Equal(new Vector3(-1000, 0, -80), Prefs.LastPosition);
        // While the job done panel shows, time runs at 0.02 and every sound but the panel's own is
        // muted; Continue restores both and removes the trailer and the current job.
        Assert.Equal(0.02f, Time.timeScale);
        Assert.All(Object.FindObjectsOfType<AudioSource>().Where(a => a.gameObject.name != "JobDone"), a => Assert.True(a.mute));
        Run("click UI/JobDone/Panel/Continue", "wait 5");
        Assert.Null(GameObject.FindWithTag("Trailer"));
        Assert.Equal("", Text("UI/DashBoard/BottomBg/CurrentJob"));
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), a => a.mute);
    }

    [Fact]
    public void HitchingKeepsTheFuelGauge()
    {
        GameHost.Setup(null, 1);
        Job("Berlin", "Paris", 1050, 10000, false);
        Run("scene Game", "wait 2");
        // Set by hand so the test can check that hitching does not reset the gauge.
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.74f;
        Run("move Truck/Renault 20 0 -87.9", "wait 1", "click UI/Controls/ConnectTrailer");
        Assert.True(Prefs.IsTrailerContacted);
        Assert.Equal(0.74f, Fill("UI/DashBoard/Fuel/Radial"));
    }

    // The next start reads back the route pieces saved at quit: a finished one counts though the truck is far from it now,
    // and the next quit saves them unchanged.
    [Fact]
    public void RouteProgressSurvivesASaveAndRestart()
    {
        // A temp file name that does not exist yet, so the first setup starts without a save.
        string file = System.IO.Path.GetTempFileName();
        System.IO.File.Delete(file);
        GameHost.Setup(file, 1);
        Job("Berlin", "Rome", 1500, 10000, true);
        Run("scene Game", "wait 2", "move Truck/Renault -53 3 -53", "wait 4", "move Truck/Renault -106 3 -106", "wait 4", "move Truck/Renault -106 3 -200", "wait 4",
            "move Truck/Renault -106 3 -300", "wait 4", "move Truck/Renault -106 3 -400", "wait 4", "quit");
        Assert.Equal("887 KM", Text("UI/DashBoard/Nav/Text/KmLeft"));
        string saved = Prefs.NavPercentage;
        // Setting up again with the same file acts as a restart that loads the save; after 5 s the
        // distance left must still be 887.
        GameHost.Setup(file, 1);
        Run("scene Game", "wait 5");
        Assert.Equal("887 KM", Text("UI/DashBoard/Nav/Text/KmLeft"));
        Run("quit");
        System.IO.File.Delete(file);
        Assert.Equal(saved, Prefs.NavPercentage);
    }

    // Reward 3000 from Paris to Berlin, hitched; the truck starts in Berlin's delivery area, so Autopark is offered at once.
    [Theory]
    [InlineData(1f, 0, true, 3100, 1, 600)]
    [InlineData(0.5f, 0, true, 2800, 1, 500)]
    [InlineData(1f, 900, true, 3100, 2, 500)]
    [InlineData(1f, 0, false, 3000, 1, 500)]
    public void PayAndXpFollowDamageParkingAndLevel(float health, int xp, bool park, float pay, int level, int xpAfter)
    {
        GameHost.Setup(null, 1);
        Job("Paris", "Berlin", 1000, 3000, true);
        Prefs.TrailerDamage = health;
        Prefs.Xp = xp;
        // Moving the trailer to (0, 0, -55) turned 180 parks it by hand; otherwise Autopark is
        // clicked and the Park row shows a dash.
        Run("scene Game", "wait 1", park ? "move Truck/CurtainSide 0 0 -55 180" : "click UI/Autopark/Bg/Button", "wait 1");
        // Rows: parked at full health pays 3100 and 600 XP; half health pays 2800 and 500 XP; 900
        // XP plus 600 reaches level 2 with 500 left; Autopark pays 3000 and 500 XP.
        Assert.Equal((10000 + pay, level, xpAfter), (Prefs.Money, Prefs.Level, Prefs.Xp));
        Assert.Equal(park ? "€ 100" : "-", Text("UI/JobDone/Panel/Content/Park"));
    }
}
