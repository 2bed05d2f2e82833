/*
 * Start-of-game tests drive the host with text commands and check what the Game scene restores or
 * creates. A quit followed by a fresh Setup on the same file must bring back the truck pose, the
 * fuel gauge, the sky clock, the job text and the trailer's hitch state. A saved job that cannot
 * be rebuilt must still finish its fade-in. A first run must grant the starter truck and trailer
 * and show the tutorial only once.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameStartTests
{
    /// <summary>
    /// The save file sits in the temp folder and is deleted at the start and end of each case, so
    /// every case begins with no saved session.
    /// </summary>
    static readonly string SaveFile = Path.Combine(Path.GetTempPath(), "GameStartTests.prefs");

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void QuitSavesTheSessionAndTheNextStartRestoresIt(bool hitched)
    {
        File.Delete(SaveFile);
        GameHost.Setup(SaveFile, 1);
        // The saved job is a Berlin CurtainSide job, so when it is not hitched the trailer is
        // expected back at Berlin's trailer spawn.
        Job("Berlin", "Madrid", 2300, 20000, hitched);
        Run("scene Game", "wait 3", "move Truck/Renault 300 0 40 90");
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.4f;
        // The sky clock is read just before quitting; after the restart it may be at most one
        // minute of ticks ahead.
        long ticks = UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks;
        Run("quit");

        // A second Setup on the same file acts as the next start, so only what quit wrote can
        // carry over.
        GameHost.Setup(SaveFile, 1);
        Run("scene Game");
        Assert.Equal("active, position (300.00, 0.00, 40.00), yaw 90.0", Show("Truck/Renault"));
        Assert.Equal("active, fill 0.40", Show("UI/DashBoard/Fuel/Radial"));
        Assert.InRange(UnityEngine.Object.FindObjectOfType<TOD_Sky>().Cycle.Ticks - ticks, 0, TimeSpan.TicksPerMinute);
        // A reward of 20000 is expected as "€ 20.000", with a dot grouping thousands.
        Assert.Equal("active, text \"To: Madrid, € 20.000\"", Show("UI/DashBoard/BottomBg/CurrentJob"));
        var trailer = GameObject.Find("Truck/CurtainSide");
        // When hitched, the joint is connected to the truck's rigidbody, the trailer is not
        // kinematic, it is away from its spawn and the arrow is hidden; when not hitched, each of
        // these is reversed.
        Assert.Equal(hitched, trailer.GetComponent<ConfigurableJoint>().connectedBody == GameObject.Find("Truck/Renault").GetComponent<Rigidbody>());
        Assert.Equal(!hitched, trailer.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(!hitched, trailer.transform.position == GameObject.Find("Areas/SpawnPoints/Berlin/TrailerSpawn").transform.position);
        Assert.Equal(!hitched, Shown("Truck/Arrow"));
        File.Delete(SaveFile);
    }

    // A hitched job whose trailer this build lacks, and one to a city it lacks.
    [Theory]
    [InlineData("Tanker", "Rome", true)]
    [InlineData("CurtainSide", "Atlantis", false)]
    public void ASavedJobThatCannotBeRebuiltStillFadesInAndSaves(string trailer, string to, bool hitched)
    {
        GameHost.Setup(null, 1);
        Job("Berlin", to, 1500, 1000, hitched);
        // Overwriting the name after Job gives the first case a trailer that is not in the scene.
        // The second case keeps CurtainSide but names a destination city that does not exist.
        Prefs.Job.Name = trailer;
        Run("scene Game", "wait 5", "quit");
        Assert.Equal("not found", Show("UI/Transition"));
        // After quitting, the hitch flag is expected false even in the case that was saved
        // hitched.
        Assert.False(Prefs.IsTrailerContacted);
    }

    [Fact]
    public void FirstRunFadesInAtTheSpawnPointAndGivesTheStarterTruckAndTrailerAndTheTutorialOnce()
    {
        GameHost.Setup(null, 1);
        Prefs.Player = "Anna";
        // Nothing is owned before the first scene load; the load must grant the Renault and the
        // CurtainSide and nothing else.
        Assert.False(Prefs.GetTruckBought("Renault") || Prefs.GetTruckBought("CurtainSide"));
        Run("scene Game");
        Assert.True(Prefs.GetTruckBought("Renault") && Prefs.GetTruckBought("CurtainSide"));
        Assert.False(Prefs.GetTruckBought("Daf") || Prefs.GetTruckBought("Container"));
        Assert.Equal("active, text \"Welcome Anna\"", Show("UI/Tutorial(Clone)/Start/Page1/Shadow/Welcome"));
        Run("wait 3");
        Assert.Equal("not found", Show("UI/Transition"));
        Assert.Equal(GameObject.FindWithTag("SpawnPoint").transform.position, GameObject.Find("Truck/Renault").transform.position);
        // Both gauges start full on a first run.
        Assert.Equal((1f, 1f), (Fill("UI/DashBoard/Fuel/Radial"), Fill("UI/DashBoard/TruckDamage/Radial")));
        Assert.True(Shown("UI/StartEngine"));
        Run("click UI/Pause", "click UI/SettingsPanel/Header/Navigation");
        // A new profile's balance is expected to be 10000.
        Assert.Equal("active, text \"€ 10.000\"", Show("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance"));

        // The scene is loaded again with no new Setup, so the flags from the first load remain and
        // the tutorial must not be created a second time.
        Run("scene Game");
        Assert.Equal("not found", Show("UI/Tutorial(Clone)"));
    }
}
