/*
 * Covers the Welcome scene: first-run name entry, the automatic quality preset, the distance
 * leaderboard and the saved rig shown in the background. Most tests run in the shared host through
 * Run. The quality test starts a separate host process so it can set the processor count and heap
 * limit. It then reads the prefs file that process saved. Leaderboard tests sign users in and
 * report scores through Unity's Social API before the scene loads.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WelcomeTests
{
    [Fact]
    public void SignedOutGuestNamesThemselvesAndStartsTheGame()
    {
        GameHost.Setup(null, 1);
        Run("scene Welcome");
        // A signed-out first run shows "Guest" at level 1 and the leaderboard error instead of the
        // signing indicator.
        Assert.Equal(("active, text \"Guest\"", "active, text \"1\""), (Show("UI/Header/Profile/Name"), Show("UI/Header/Profile/LvlVal")));
        Assert.True(Shown("UI/LeaderBoard/Error") && !Shown("UI/Signing"));
        Assert.True(Shown("Bg/Renault(Clone)") && Shown("Bg/Container(Clone)"));
        foreach (string part in new[] { "Head", "Body" })
            Assert.Equal("Yellow", GameObject.Find("Bg/Renault(Clone)/Chassis/" + part).GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
        Run("type UI/EnterName/Bg/InputField Anna", "click UI/EnterName/Bg/Ok");
        Assert.Equal("Anna", Prefs.Player);
        Assert.False(Shown("UI/EnterName"));
        Assert.Equal("active, text \"Anna\"", Show("UI/Header/Profile/Name"));
        // Confirming a name brings up the quality notice.
        Assert.True(Shown("UI/Quality"));
        Run("click UI/Play");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnEmptyNameIsKeptAndThePromptNeverReturns()
    {
        GameHost.Setup(null, 1);
        // "type" with no text confirms an empty name.
        Run("scene Welcome", "type UI/EnterName/Bg/InputField", "click UI/EnterName/Bg/Ok");
        Assert.Equal("", Prefs.Player);
        Assert.True(Shown("UI/Quality"));
        Run("scene Welcome");
        // After a reload the empty name is kept and the name prompt stays hidden, since a name is
        // already stored.
        Assert.Equal("active, text \"\"", Show("UI/Header/Profile/Name"));
        Assert.False(Shown("UI/EnterName"));
    }

    // The host runs on a device with this many processors and 10 GB of memory: the score is processors + 10.
    [Theory]
    [InlineData(2, "low", "Low", "Off", false)]
    [InlineData(3, "medium", "Medium", "Off", true)]
    [InlineData(6, "high", "High", "On", true)]
    public void QualityPresetFollowsTheDeviceScore(int processors, string text, string quality, string shadows, bool effects)
    {
        string prefs = Path.GetTempFileName();
        // Deleting the fresh temp file leaves a path with no file behind it, so the child host
        // starts with empty prefs.
        File.Delete(prefs);
        var host = new ProcessStartInfo("dotnet", new[] { typeof(GameHost).Assembly.Location, "--prefs", prefs, "--seed", "1" }) { RedirectStandardInput = true, RedirectStandardOutput = true };
        host.Environment["DOTNET_PROCESSOR_COUNT"] = processors.ToString();
        // 0x280000000 bytes is 10 GiB, the memory amount the score assumes.
        host.Environment["DOTNET_GCHeapHardLimit"] = "0x280000000";
        var run = Process.Start(host);
        // All commands are sent at once and stdin is closed, so ReadToEnd returns after the child
        // runs "quit".
        run.StandardInput.Write("scene Welcome\ntype UI/EnterName/Bg/InputField Anna\nclick UI/EnterName/Bg/Ok\nshow UI/Quality/Bg/Text\nshow UI/Quality/Bg/" + quality + "/Green\nquit\n");
        run.StandardInput.Close();
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        Assert.Contains("UI/Quality/Bg/Text: active, text \"Quality set to " + text + " by your device score.\"", output);
        Assert.Contains("UI/Quality/Bg/" + quality + "/Green: active", output);
        // Loads the prefs file the child process wrote, so Prefs shows what the preset saved.
        GameHost.Setup(prefs, 1);
        File.Delete(prefs);
        // One flag drives both bloom and colour grading: off for low, on for medium and high.
        Assert.Equal((quality, shadows, effects, effects), (Prefs.Quality, Prefs.Shadows, Prefs.Bloom, Prefs.ColorGrading));
    }

    [Fact]
    public void ASecondStartKeepsTheQualityChosenSince()
    {
        GameHost.Setup(null, 1);
        Run("scene Welcome", "type UI/EnterName/Bg/InputField Anna", "click UI/EnterName/Bg/Ok");
        // Set after the first start has already applied its preset, standing in for a later change
        // by the player.
        Prefs.Quality = "Medium";
        Prefs.Shadows = "On";
        Prefs.Bloom = Prefs.ColorGrading = false;
        Run("scene Welcome");
        // A start with a name already stored skips the notice and leaves all four settings as they
        // were.
        Assert.False(Shown("UI/Quality"));
        Assert.Equal(("Medium", "On", false, false), (Prefs.Quality, Prefs.Shadows, Prefs.Bloom, Prefs.ColorGrading));
    }

    static void Report(string player, long km)
    {
        // Each call signs in as the given player before reporting, so the score is filed under
        // that name; callbacks are ignored.
        Social.SignInLocalUser(player);
        Social.localUser.Authenticate(ok => { });
        Social.ReportScore(km, "LEADERBOARD_DISTANCE_ID", ok => { });
    }

    static string[] Rows()
    {
        // Rows are sorted from top of the screen down by anchored y and turned into "rank name
        // distance" text. A row with a sprite is the player's own and gets " (own)" appended.
        return GameObject.Find("UI/LeaderBoard/Users").transform.Cast<Transform>().Where(r => r.name == "User(Clone)").OrderByDescending(r => r.GetComponent<RectTransform>().anchoredPosition.y)
            .Select(r => r.Find("Rank/Text").GetComponent<Text>().text + " " + r.Find("UserName").GetComponent<Text>().text + " " + r.Find("Distance").GetComponent<Text>().text
                + (r.GetComponent<Image>().sprite != null ? " (own)" : "")).ToArray();
    }

    [Fact]
    public void SignedInPlayerSeesTheRankedDistanceBoard()
    {
        GameHost.Setup(null, 1);
        Report("Bob", 1500);
        Report("Cid", 300);
        Report("Anna", 700);
        // Anna is signed in again last, so she is the viewing player.
        Run("signin Anna", "scene Welcome");
        Assert.False(Shown("UI/LeaderBoard/Error"));
        Assert.Equal("active, input \"Anna\"", Show("UI/EnterName/Bg/InputField"));
        // Distances use dot grouping (1500 shows as "1.500 KM"); the player's own distance is
        // white and others green.
        Assert.Equal(new[] {
            "1 Bob Distance Driven : <color=#22D800FF>1.500 KM</color>",
            "2 Anna Distance Driven : <color=#ffffff>700 KM</color> (own)",
            "3 Cid Distance Driven : <color=#22D800FF>300 KM</color>" }, Rows());

        Report("Dan", 900);
        Report("Anna", 700);
        Object.FindObjectOfType<WelcomeInit>().ChangeLeaderBoard("Me");
        Run("frames 1");
        // After Dan's score, the "Me" board still shows three rows.
        Assert.Equal(3, Rows().Length);
        Run("toggle UI/LeaderBoard/Show/Top on");
        // The Top board lists all four, with Dan's 900 ranking above Anna's 700, and Anna's row
        // still marked as her own.
        Assert.Equal(new[] { "1 Bob", "2 Dan", "3 Anna", "4 Cid" }, Rows().Select(r => string.Join(" ", r.Split(' ').Take(2))));
        Assert.EndsWith("(own)", Rows()[2]);
    }

    [Fact]
    public void SavedRigIsShownWithItsTrailerPartsAndPaint()
    {
        GameHost.Setup(null, 1);
        Run("scene Welcome");
        // These values are set after the first load, so the second load shows them.
        Prefs.CurrentTruck = "Daf";
        Prefs.Job.Name = "FoodTank";
        Prefs.TruckTopColor = "Blue";
        Prefs.TruckBottomColor = "Red";
        Prefs.TruckTopItem = 2;
        Prefs.TruckMiddleItem = 1;
        Prefs.TruckBottomItem = 3;
        Run("scene Welcome");
        Assert.True(Shown("Bg/FoodTank(Clone)"));
        Transform chassis = GameObject.Find("Bg/Daf(Clone)/Chassis").transform;
        // Top item 2, middle item 1 and bottom item 3 are placed as Top2, Middle1 and Bottom3
        // clones at these local positions.
        Assert.Equal(new Vector3(-0.004f, -0.661f, 1.304f), chassis.Find("Head/Upgrade/Top/Top2(Clone)").localPosition);
        Assert.Equal(new Vector3(0, 0.68f, 3.128f), chassis.Find("Upgrade/Middle/Middle1(Clone)").localPosition);
        Assert.Equal(new Vector3(-0.013f, -0.245f, 2.512f), chassis.Find("Upgrade/Bottom/Bottom3(Clone)").localPosition);
        Assert.Equal("Blue", chassis.Find("Head").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
        Assert.Equal("Red", chassis.Find("Body").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
    }
}
