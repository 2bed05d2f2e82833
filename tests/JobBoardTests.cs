/*
 * Job board tests drive into Berlin's job trigger, accept the list and read the three cards back
 * through the helpers. They check the cities and trailers offered, the km and reward shown and the
 * selection highlight. They also check what taking a job spawns, refusals by level or missing
 * trailer until an ad is watched, the board rebuilt after leaving the city, and what cancelling
 * costs.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobBoardTests
{
    const string Nav = "UI/SettingsPanel/Navigation/", Content = Nav + "Jobs/ScrollView/Viewport/Content";

    // Drives into Berlin's job trigger and says Yes to the job list.
    static void OpenBoard() { Run("scene Game", "wait 1", "move Truck/Renault 60 0 60", "wait 1", "click UI/ShowJobList/Bg/Yes"); }

    /// <summary>
    /// Paths of cards Job1 to Job3; the tests read exactly these three.
    /// </summary>
    static string[] Cards() { return Enumerable.Range(1, 3).Select(i => Content + "/Job" + i).ToArray(); }

    /// <summary>
    /// Looks up a trailer's level in the garage's TruckList; First throws if no trailer has that
    /// name, which fails the test.
    /// </summary>
    static int TrailerLevel(string name)
    {
        return GameObject.Find("UI/SettingsPanel/Garage/Garage").GetComponent<TruckList>().Trailers.First(t => t.Name == name).Level;
    }

    [Fact]
    public void BoardListsTheCityJobsAndGivesTheChosenOne()
    {
        GameHost.Setup(null, 1);
        OpenBoard();
        Assert.Equal("Berlin", Prefs.CurrentCity);
        // An open board freezes time.
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(new[] { "To Madrid", "To Paris", "To Rome" }, Cards().Select(c => Text(c + "/Header/Text")).OrderBy(t => t));
        // Dropping the first three characters of "To Madrid" leaves "Madrid", so each card's
        // distance must equal World.Km from Berlin to that city, followed by " KM".
        Assert.All(Cards(), c => Assert.Equal(World.Km("Berlin", Text(c + "/Header/Text").Substring(3)) + " KM", Text(c + "/Distance/Value")));
        Assert.All(Cards(), c => Assert.Equal("CurtainSide", Text(c + "/Load/Value")));
        Assert.All(Cards(), c => Assert.True(Shown(c + "/IsOk/Ok")));
        // The first card's Image is enabled, marking it as selected when the board opens.
        Assert.True(GameObject.Find(Content + "/Job1").GetComponent<Image>().enabled);
        string paris = Cards().First(c => Text(c + "/Header/Text") == "To Paris");
        Run("click " + paris);
        // Picking Paris must show the Berlin-Paris route and the Paris destination pin.
        Assert.True(Shown("Assets/MenuNavigation/Navs/Berlin-Paris") && Shown("Assets/MenuNavigation/Canvas/Pins/Paris/To"));
        Run("click " + Nav + "Jobs/GetJob/Button", "click " + Nav + "Jobs/Warn/Sure/Yes");
        Assert.Equal(("Berlin", "Paris", 1050), (Prefs.Job.From, Prefs.Job.To, Prefs.Job.Km));
        var trailer = GameObject.FindWithTag("Trailer");
        Assert.Equal(GameObject.Find("Areas/SpawnPoints/Berlin/TrailerSpawn").transform.position, trailer.transform.position);
        // A freshly taken job leaves the trailer kinematic at its spawn with its static part
        // shown, and no navigation path drawn yet.
        Assert.True(trailer.GetComponent<Rigidbody>().isKinematic && Shown("Truck/CurtainSide/Static"));
        Assert.False(Shown("NavigationPath"));
        // A park spot is created at Paris's park point.
        Assert.Equal(GameObject.Find("Areas/DeliverAreas/Paris/ParkPoint").transform.position, GameObject.Find("Areas/DeliverAreas/Paris/ParkSpot(Clone)").transform.position);
        Assert.Equal("Berlin to Paris", Text(Nav + "Panel/CurrentJob/Path"));
        Assert.Equal("To: Paris, " + Text(paris + "/Reward/Value"), Text("UI/DashBoard/BottomBg/CurrentJob"));
        // Berlin's job trigger is hidden while a job is active; the cancel test expects it back.
        Assert.False(Shown("Map/Cities/Berlin/BerlinRepair/Jobs"));
    }

    [Fact]
    public void BoardInTheNextCitySelectsItsOwnFirstCard()
    {
        GameHost.Setup(null, 1);
        OpenBoard();
        // Back and Resume close the board, then two moves take the truck out of Berlin and into
        // another city's trigger. That board must not list Rome and must again select its own
        // first card.
        Run("click " + Nav + "Jobs/Back", "click UI/SettingsPanel/Header/Resume", "move Truck/Renault -106 3 -500", "wait 1",
            "move Truck/Renault 60 0 -940", "wait 1", "click UI/ShowJobList/Bg/Yes");
        Assert.DoesNotContain("To Rome", Cards().Select(c => Text(c + "/Header/Text")));
        Assert.True(GameObject.Find(Content + "/Job1").GetComponent<Image>().enabled);
    }

    [Fact]
    public void BoardIsRebuiltAfterLeavingTheCityAndComingBack()
    {
        GameHost.Setup(null, 1);
        OpenBoard();
        // The truck leaves Berlin, the board is opened and closed through NoJob elsewhere, and the
        // truck drives back into Berlin, where the list must once more be Madrid, Paris and Rome.
        Run("click " + Nav + "Jobs/Back", "click UI/SettingsPanel/Header/Resume", "move Truck/Renault -500 0 -300", "wait 3", "click UI/Pause",
            "click UI/SettingsPanel/Header/Navigation", "click " + Nav + "Panel/NoJob/Button", "click " + Nav + "Jobs/Back",
            "click UI/SettingsPanel/Header/Resume", "move Truck/Renault 60 0 60", "wait 3", "click UI/ShowJobList/Bg/Yes");
        Assert.Equal(new[] { "To Madrid", "To Paris", "To Rome" }, Cards().Select(c => Text(c + "/Header/Text")).OrderBy(t => t));
    }

    // Reward = Km x U(8, 12.1) x (1 + trailer level / 50), the trailer one the player's level can pull.
    [Theory]
    [InlineData(1)]
    [InlineData(12)]
    public void RewardFollowsKmAndTrailerLevel(int level)
    {
        GameHost.Setup(null, 1);
        // The level is set before opening, so every offered trailer must be one this level can
        // pull, which the range check below enforces.
        Prefs.Level = level;
        OpenBoard();
        foreach (string c in Cards())
        {
            int trailerLevel = TrailerLevel(Text(c + "/Load/Value"));
            // "€ 9.180" minus its leading "€ " parses under de-DE, where the dot groups thousands,
            // to 9180.
            float reward = float.Parse(Text(c + "/Reward/Value").Substring(2), NumberStyles.Number, new CultureInfo("de-DE"));
            int km = int.Parse(Text(c + "/Distance/Value").Split(' ')[0]);
            Assert.InRange(trailerLevel, 1, level);
            // Example: 1050 km with a level 1 trailer gives a factor of 1.02, so rewards from 8568
            // up to about 12959 pass.
            Assert.InRange(reward / km / (1 + trailerLevel / 50f), 8f, 12.1f);
        }
    }

    // A job needing a trailer of level 2 or more: refused with the matching text, then taken after the ad.
    [Theory]
    [InlineData(1, true, "You need to be Level {0} to get this job")]
    [InlineData(12, false, "You don't own a trailer suitable for this job")]
    [InlineData(1, false, "You need to be Level {0} and a trailer suitable for this job")]
    public void LackingLevelOrTrailerIsRefusedUntilAnAdIsWatched(int level, bool owned, string refusal)
    {
        GameHost.Setup(null, 1);
        // The board is opened at level 12 so that it offers a trailer other than CurtainSide.
        // Level and ownership are changed only afterwards, so the card stays while the refusal
        // follows the new state.
        Prefs.Level = 12;
        OpenBoard();
        // Picks the first card whose load is not CurtainSide; First throws if every card carries
        // CurtainSide.
        string card = Cards().First(c => Text(c + "/Load/Value") != "CurtainSide"), load = Text(card + "/Load/Value");
        Prefs.Level = level;
        if (owned) Prefs.SetTruckBought(load);
        Run("click " + card, "click " + Nav + "Jobs/GetJob/Button");
        // {0} is filled with the trailer's level, and the message is compared as a prefix.
        Assert.StartsWith(string.Format(refusal, TrailerLevel(load)), Text(Nav + "Jobs/Warn/NotOk/Text"));
        // JobID stays 0, so a refusal takes no job.
        Assert.Equal(0, Prefs.Job.JobID);
        // Taking the job after the ad must give the same load and spawn a trailer of that name.
        Run("click " + Nav + "Jobs/Warn/NotOk/Ad", "wait 1", "click " + Nav + "Jobs/JobFromAd/Yes");
        Assert.Equal(load, Prefs.Job.Name);
        Assert.Equal(load, GameObject.FindWithTag("Trailer").name);
    }

    [Fact]
    public void CancellingCostsAFifthOfTheRewardAndClearsTheJob()
    {
        GameHost.Setup(null, 1);
        Job("Berlin", "Paris", 1050, 5000, false);
        Run("scene Game", "wait 1", "click UI/Pause", "click UI/SettingsPanel/Header/Navigation", "click " + Nav + "Panel/CurrentJob/Cancel",
            "click " + Nav + "Panel/CurrentJob/Warn/Sure/Yes");
        // A fifth of the 5000 reward is 1000, so a 10000 balance falls to 9000 and JobID returns
        // to 0.
        Assert.Equal((9000f, 0), (Prefs.Money, Prefs.Job.JobID));
        Assert.Equal("€ 9.000", Text(Nav + "Panel/Profile/Panel/Balance"));
        // Cancelling removes the trailer, the park spot and the path, and Berlin's job trigger
        // comes back.
        Assert.Null(GameObject.FindWithTag("Trailer"));
        Assert.Null(GameObject.Find("Areas/DeliverAreas/Paris/ParkSpot(Clone)"));
        Assert.Null(GameObject.Find("NavigationPath"));
        Assert.True(Shown("Map/Cities/Berlin/BerlinRepair/Jobs"));
    }
}
