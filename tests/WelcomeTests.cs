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
    public void GuestNamesThemselvesAndStartsTheGame()
    {
        GameHost.Setup(null, 1);
        GameHost.Run("scene Welcome");
        GameHost.Run("type UI/EnterName/Bg/InputField Anna");
        Assert.Equal("clicked UI/EnterName/Bg/Ok\n", GameHost.Run("click UI/EnterName/Bg/Ok"));
        Assert.Equal("Anna", Prefs.Player);
        Assert.StartsWith("UI/EnterName: inactive", GameHost.Run("show UI/EnterName"));
        Assert.Equal("UI/Header/Profile/Name: active, text \"Anna\"\n", GameHost.Run("show UI/Header/Profile/Name"));
        Assert.StartsWith("UI/Quality: active", GameHost.Run("show UI/Quality"));
        Assert.Equal("clicked UI/Play\n", GameHost.Run("click UI/Play"));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnEmptyNameIsKeptAndThePromptNeverReturns()
    {
        GameHost.Setup(null, 1);
        GameHost.Run("scene Welcome");
        GameHost.Run("type UI/EnterName/Bg/InputField");
        GameHost.Run("click UI/EnterName/Bg/Ok");
        Assert.Equal("", Prefs.Player);
        Assert.StartsWith("UI/Quality: active", GameHost.Run("show UI/Quality"));
        GameHost.Run("scene Welcome");
        Assert.Equal("UI/Header/Profile/Name: active, text \"\"\n", GameHost.Run("show UI/Header/Profile/Name"));
        Assert.StartsWith("UI/EnterName: inactive", GameHost.Run("show UI/EnterName"));
    }

    // The host runs on a device with this many processors and 10 GB of memory: the score is processors + 10.
    [Theory]
    [InlineData(2, "low", "Low", "Off", false)]
    [InlineData(3, "medium", "Medium", "Off", true)]
    [InlineData(5, "medium", "Medium", "Off", true)]
    [InlineData(6, "high", "High", "On", true)]
    public void QualityPresetFollowsTheDeviceScore(int processors, string text, string quality, string shadows, bool effects)
    {
        string prefs = Path.GetTempFileName();
        File.Delete(prefs);
        var host = new ProcessStartInfo("dotnet", new[] { typeof(GameHost).Assembly.Location, "--prefs", prefs, "--seed", "1" }) { RedirectStandardInput = true, RedirectStandardOutput = true };
        host.Environment["DOTNET_PROCESSOR_COUNT"] = processors.ToString();
        host.Environment["DOTNET_GCHeapHardLimit"] = "0x280000000";
        var run = Process.Start(host);
        run.StandardInput.Write("scene Welcome\ntype UI/EnterName/Bg/InputField Anna\nclick UI/EnterName/Bg/Ok\nshow UI/Quality/Bg/Text\nshow UI/Quality/Bg/" + quality + "/Green\nquit\n");
        run.StandardInput.Close();
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        Assert.Contains("UI/Quality/Bg/Text: active, text \"Quality set to " + text + " by your device score.\"", output);
        Assert.Contains("UI/Quality/Bg/" + quality + "/Green: active", output);
        GameHost.Setup(prefs, 1);
        File.Delete(prefs);
        Assert.Equal((quality, shadows, effects, effects), (Prefs.Quality, Prefs.Shadows, Prefs.Bloom, Prefs.ColorGrading));
    }

    [Fact]
    public void ASecondStartKeepsTheQualityChosenSince()
    {
        GameHost.Setup(null, 1);
        GameHost.Run("scene Welcome");
        GameHost.Run("type UI/EnterName/Bg/InputField Anna");
        GameHost.Run("click UI/EnterName/Bg/Ok");
        Prefs.Quality = "Medium";
        Prefs.Shadows = "On";
        Prefs.Bloom = Prefs.ColorGrading = false;
        GameHost.Run("scene Welcome");
        Assert.StartsWith("UI/Quality: inactive", GameHost.Run("show UI/Quality"));
        Assert.Equal(("Medium", "On", false, false), (Prefs.Quality, Prefs.Shadows, Prefs.Bloom, Prefs.ColorGrading));
    }

    static void Report(string player, long km)
    {
        Social.SignInLocalUser(player);
        Social.localUser.Authenticate(ok => { });
        Social.ReportScore(km, "LEADERBOARD_DISTANCE_ID", ok => { });
    }

    static string[] Rows()
    {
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
        GameHost.Run("signin Anna");
        GameHost.Run("scene Welcome");
        Assert.StartsWith("UI/LeaderBoard/Error: inactive", GameHost.Run("show UI/LeaderBoard/Error"));
        Assert.Equal("UI/EnterName/Bg/InputField: active, input \"Anna\"\n", GameHost.Run("show UI/EnterName/Bg/InputField"));
        Assert.Equal(new[] {
            "1 Bob Distance Driven : <color=#22D800FF>1.500 KM</color>",
            "2 Anna Distance Driven : <color=#ffffff>700 KM</color> (own)",
            "3 Cid Distance Driven : <color=#22D800FF>300 KM</color>" }, Rows());

        Report("Dan", 900);
        Report("Anna", 700);
        Object.FindObjectOfType<WelcomeInit>().ChangeLeaderBoard("Me");
        GameHost.Run("frames 1");
        Assert.Equal(3, Rows().Length);
        GameHost.Run("toggle UI/LeaderBoard/Show/Top on");
        Assert.Equal(new[] { "1 Bob", "2 Dan", "3 Anna", "4 Cid" }, Rows().Select(r => string.Join(" ", r.Split(' ').Take(2))));
        Assert.EndsWith("(own)", Rows()[2]);
    }

    [Fact]
    public void SavedRigIsShownWithItsTrailerPartsAndPaint()
    {
        GameHost.Setup(null, 1);
        GameHost.Run("scene Welcome");
        Prefs.CurrentTruck = "Daf";
        Prefs.Job.Name = "FoodTank";
        Prefs.TruckTopColor = "Blue";
        Prefs.TruckBottomColor = "Red";
        Prefs.TruckTopItem = 2;
        Prefs.TruckMiddleItem = 1;
        Prefs.TruckBottomItem = 3;
        GameHost.Run("scene Welcome");
        Assert.StartsWith("Bg/FoodTank(Clone): active", GameHost.Run("show Bg/FoodTank(Clone)"));
        Transform chassis = GameObject.Find("Bg/Daf(Clone)/Chassis").transform;
        Assert.Equal(new Vector3(-0.004f, -0.661f, 1.304f), chassis.Find("Head/Upgrade/Top/Top2(Clone)").localPosition);
        Assert.Equal(new Vector3(0, 0.68f, 3.128f), chassis.Find("Upgrade/Middle/Middle1(Clone)").localPosition);
        Assert.Equal(new Vector3(-0.013f, -0.245f, 2.512f), chassis.Find("Upgrade/Bottom/Bottom3(Clone)").localPosition);
        Assert.Equal("Blue", chassis.Find("Head").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
        Assert.Equal("Red", chassis.Find("Body").GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
    }
}
