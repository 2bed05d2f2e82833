using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameStartTests
{
    static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "GameStartTests.prefs");

    // A saved game holding a CurtainSide job from Berlin to Madrid, as JobList.GetJob leaves it.
    static void StartWithJob(bool hitched)
    {
        File.Delete(SaveFile);
        GameHost.Setup(SaveFile, 1);
        Prefs.Job.JobID = 1; Prefs.Job.Name = "CurtainSide"; Prefs.Job.From = "Berlin"; Prefs.Job.To = "Madrid";
        Prefs.Job.Km = 2300; Prefs.Job.Reward = 20000;
        Prefs.IsTrailerContacted = hitched;
        GameHost.Run("scene Game");
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void QuitSavesTheSessionAndTheNextStartRestoresIt(bool hitched)
    {
        StartWithJob(hitched);
        GameHost.Run("wait 3");
        GameHost.Run("move Truck/Renault 300 0 40 90");
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.4f;
        long ticks = UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks;
        Assert.Equal("quit\n", GameHost.Run("quit"));

        GameHost.Setup(SaveFile, 1);
        string output = GameHost.Run("scene Game");
        Assert.DoesNotContain("error:", output);
        Assert.Equal("Truck/Renault: active, position (300.00, 0.00, 40.00), yaw 90.0\n", GameHost.Run("show Truck/Renault"));
        Assert.Equal("UI/DashBoard/Fuel/Radial: active, fill 0.40\n", GameHost.Run("show UI/DashBoard/Fuel/Radial"));
        Assert.InRange(UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks - ticks, 0, TimeSpan.TicksPerMinute);
        Assert.Equal("UI/DashBoard/BottomBg/CurrentJob: active, text \"To: Madrid, € 20.000\"\n", GameHost.Run("show UI/DashBoard/BottomBg/CurrentJob"));
        var trailer = GameObject.Find("Truck/CurtainSide");
        Assert.Equal(hitched, trailer.GetComponent<ConfigurableJoint>().connectedBody == GameObject.Find("Truck/Renault").GetComponent<Rigidbody>());
        Assert.Equal(!hitched, trailer.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(!hitched, trailer.transform.position == GameObject.Find("Areas/SpawnPoints/Berlin/TrailerSpawn").transform.position);
        Assert.Equal(!hitched, GameObject.Find("Truck/Arrow").activeInHierarchy);
        File.Delete(SaveFile);
    }

    // SaveGame writes each route piece as "Name:Completed:Length|"; the next start reads it back, so a finished piece
    // still counts when the truck is far from it.
    [Fact]
    public void RouteProgressSurvivesARestart()
    {
        StartWithJob(true);
        GameHost.Run("move Truck/Renault -53 0 -53 225");
        GameHost.Run("wait 4.5");
        GameHost.Run("move Truck/Renault -106.07 0 -106.07 225");
        GameHost.Run("wait 8");
        GameHost.Run("quit");
        string saved = Prefs.NavPercentage;
        Assert.Equal("BerlinExit(Clone):True:150|RoadBerlinMadrid(Clone):False:1114,2135|", saved);

        GameHost.Setup(SaveFile, 1);
        GameHost.Run("scene Game");
        GameHost.Run("move Truck/Renault 300 0 300");
        GameHost.Run("wait 4.5");
        Assert.Equal("UI/DashBoard/Nav/Text/KmLeft: active, text \"2056 KM\"\n", GameHost.Run("show UI/DashBoard/Nav/Text/KmLeft"));
        GameHost.Run("quit");
        Assert.Equal(saved, Prefs.NavPercentage);
        File.Delete(SaveFile);
    }

    [Fact]
    public void FirstRunGivesTheStarterTruckAndTrailerAndTheTutorialOnce()
    {
        GameHost.Setup(null, 1);
        Prefs.Player = "Anna";
        Assert.False(Prefs.GetTruckBought("Renault") || Prefs.GetTruckBought("CurtainSide"));
        GameHost.Run("scene Game");
        Assert.True(Prefs.GetTruckBought("Renault") && Prefs.GetTruckBought("CurtainSide"));
        Assert.False(Prefs.GetTruckBought("Daf") || Prefs.GetTruckBought("Container"));
        Assert.Equal("UI/Tutorial(Clone)/Start/Page1/Shadow/Welcome: active, text \"Welcome Anna\"\n",
            GameHost.Run("show UI/Tutorial(Clone)/Start/Page1/Shadow/Welcome"));
        GameHost.Run("wait 3");
        GameHost.Run("click UI/Pause");
        GameHost.Run("click UI/SettingsPanel/Header/Navigation");
        Assert.Equal("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance: active, text \"€ 10.000\"\n",
            GameHost.Run("show UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance"));

        GameHost.Run("scene Game");
        Assert.Equal("UI/Tutorial(Clone): not found\n", GameHost.Run("show UI/Tutorial(Clone)"));
    }
}
