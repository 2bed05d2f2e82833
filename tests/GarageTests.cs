/*
 * Garage tests open the panel from the pause menu, buy trucks or trailers through its confirm
 * dialog and drive an owned truck. They check money and spent totals, the owned, driving and
 * level-lock badges, the truck swapped in the scene and the company stats. The path constants are
 * joined with a row name, so each click string reaches one list entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests
{
    /// <summary>
    /// G is the garage panel root; Row and Trailer are the contents of the truck and trailer scroll
    /// lists, so Row + "Daf" is the Daf row.
    /// </summary>
    const string G = "UI/SettingsPanel/Garage/", Row = G + "Garage/ScrollView/Viewport/Content/", Trailer = G + "Trailers/ScrollView/Viewport/Content/";
    const string Detail = G + "Garage/Detail/Panel/";

    /// <summary>
    /// Gives a fresh host with the given level and money, loads the Game scene and opens the Garage
    /// tab; callers go on clicking from there.
    /// </summary>
    static void Open(int level, float money)
    {
        GameHost.Setup(null, 1);
        Prefs.Level = level;
        Prefs.Money = money;
        Run("scene Game", "click UI/Pause", "click UI/SettingsPanel/Header/Garage");
    }

    [Fact]
    public void BuyingADafAndDrivingItSwapsTheTruckInPlaceWithItsOwnGaugesAndParts()
    {
        GameHost.Setup(null, 1);
        // Fuel, damage and top item are written while CurrentTruck is Daf, and then the truck is
        // switched back to Renault. The gauges and part expected after driving the Daf are
        // therefore the values stored for the Daf, not the Renault's.
        Prefs.CurrentTruck = "Daf";
        Prefs.Fuel = 0.4f;
        Prefs.TruckDamage = 0.7f;
        Prefs.TruckTopItem = 1;
        Prefs.CurrentTruck = "Renault";
        Prefs.Level = 3;
        Prefs.Money = 60000;
        // Trace: 60000 money minus the Daf's 45000 price leaves 15000, and MoneySpent becomes
        // 45000.
        Run("scene Game", "wait 1", "click UI/Pause", "click UI/SettingsPanel/Header/Garage", "click " + Row + "Daf",
            "click " + Detail + "BuyButton", "click " + G + "Buy/Sure/Yes");
        // The Renault's position is read before Drive because the Daf must appear at this same
        // spot.
        Vector3 at = GameObject.Find("Truck/Renault").transform.position;
        Run("click " + Detail + "DriveButton");
        Assert.True(Shown(Row + "Daf/Price/Owned") && Shown(Row + "Daf/Header/Driving") && !Shown(Row + "Renault/Header/Driving"));
        Run("click UI/SettingsPanel/Header/Resume", "wait 1");

        Assert.Equal(15000f, Prefs.Money);
        Assert.Equal(45000f, Prefs.MoneySpent);
        Assert.Equal("€ 15.000", Text("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance"));
        Assert.Null(GameObject.Find("Truck/Renault"));
        Assert.Equal(at, GameObject.Find("Truck/Daf").transform.position);
        // TruckTopItem 1 is expected as a single child under the Daf's top upgrade mount.
        Assert.Equal(1, GameObject.Find("Truck/Daf/Chassis/Head/Upgrade/Top").transform.childCount);
        Assert.Equal((0.4f, 0.7f), (Fill("UI/DashBoard/Fuel/Radial"), Fill("UI/DashBoard/TruckDamage/Radial")));
        // After the swap, the navigation camera must follow the new truck.
        Assert.Same(GameObject.Find("Truck/Daf").transform, Object.FindObjectOfType<NavigationCamera>().target);
    }

    [Fact]
    public void DrivingAnotherTruckInACityKeepsTheCityLoadedAndItsJobBoard()
    {
        GameHost.Setup(null, 1);
        Prefs.Level = 2;
        Prefs.SetTruckBought("Daf");
        Run("scene Game", "wait 1", "click UI/Pause", "click UI/SettingsPanel/Header/Garage", "click " + Row + "Daf",
            "click " + Detail + "DriveButton", "click UI/SettingsPanel/Header/Resume", "wait 1", "move Truck/Daf 60 0 60", "wait 1");
        // The Daf is owned without being bought; once it is driven into Berlin's trigger, the
        // city, CurrentCity and the job-list prompt must all still be there.
        Assert.True(Shown("Map/Cities/Berlin"));
        Assert.Equal("Berlin", Prefs.CurrentCity);
        Assert.True(Shown("UI/ShowJobList"));
    }

    [Theory]
    [InlineData("Daf", 45000, true)]
    [InlineData("Daf", 44999, false)]
    [InlineData("Container", 8000, true)]
    [InlineData("Container", 7999, false)]
    public void APurchaseChargesThePriceOnlyWhenTheMoneyCoversIt(string item, float money, bool bought)
    {
        bool truck = item == "Daf";
        Open(3, money);
        // Trucks are bought through the Detail panel's Buy button; trailers open the Buy dialog
        // straight from their row on the Trailers tab.
        Run(truck ? new[] { "click " + Row + item, "click " + Detail + "BuyButton" } : new[] { "click " + G + "Tabs/Trailers", "click " + Trailer + item });
        Run("click " + G + "Buy/Sure/Yes");

        Assert.Equal(bought, Prefs.GetTruckBought(item));
        // In the bought cases the money equals the price, so Money drops to 0 and MoneySpent
        // equals the starting money.
        Assert.Equal(bought ? 0 : money, Prefs.Money);
        Assert.Equal(bought ? money : 0, Prefs.MoneySpent);
        Assert.Equal(!bought, Shown(G + "Buy/NeedMoney"));
        Assert.Equal(bought, Shown((truck ? Row : Trailer) + item + "/Price/Owned"));
        if (truck) Assert.Equal(bought, Shown(Detail + "DriveButton"));
    }

    [Fact]
    public void RowsShowOwnedPricedAndLevelLockedItemsAndRebuildOnANewLevel()
    {
        Open(3, 100000);
        // At level 3 the driven Renault is owned, marked Driving and shows no price.
        Assert.True(Shown(Row + "Renault/Price/Owned") && Shown(Row + "Renault/Header/Driving") && !Shown(Row + "Renault/Price/Value"));
        Assert.Equal("€ 45.000", Text(Row + "Daf/Price/Value"));
        Assert.False(Shown(Row + "Daf/Lvl"));
        Assert.Equal("Lvl 4", Text(Row + "Iveco/Lvl/Text"));
        Assert.True(Shown(Row + "Iveco/Price/Value"));

        // The Iveco needs level 4, so its detail shows the level badge and neither Buy nor Drive.
        Run("click " + Row + "Iveco");
        Assert.True(Shown(Detail + "Lvl") && !Shown(Detail + "BuyButton") && !Shown(Detail + "DriveButton"));
        Run("click " + Row + "Renault");
        Assert.True(Shown(Detail + "DriveButton") && !Shown(Detail + "BuyButton"));
        // The Drive button for the truck already being driven is shown but cannot be clicked.
        Assert.False(GameObject.Find(Detail + "DriveButton").GetComponent<Button>().interactable);

        // Selecting the locked CementTank and then the owned CurtainSide must leave the Buy dialog
        // closed.
        Run("click " + G + "Tabs/Trailers", "click " + Trailer + "CementTank", "click " + Trailer + "CurtainSide");
        Assert.False(Shown(G + "Buy"));
        Assert.Equal("Lvl 4", Text(Trailer + "CementTank/Lvl/Text"));

        // Raising the level is not enough to refresh the rows; switching to the Trucks tab and
        // waiting one frame must rebuild them without the Iveco's lock.
        Prefs.Level = 4;
        Run("click " + G + "Tabs/Trucks", "frames 1");
        Assert.False(Shown(Row + "Iveco/Lvl"));
    }

    [Fact]
    public void DrivingIsRefusedWithAWarningWhileATrailerIsHitched()
    {
        Open(3, 0);
        Prefs.SetTruckBought("Daf");
        // With a trailer hitched, Drive must show the warning and keep the Renault both in Prefs
        // and in the scene.
        Prefs.IsTrailerContacted = true;
        Run("click " + Row + "Daf", "click " + Detail + "DriveButton");
        Assert.True(Shown(G + "Warn"));
        Assert.Equal("Renault", Prefs.CurrentTruck);
        Assert.NotNull(GameObject.Find("Truck/Renault"));
    }

    [Fact]
    public void CompanyStatsCountOwnedTrucksAndTrailersAndShowTheFigures()
    {
        // Level 6 with the starter pair plus Refrigerated: the expected 1/7 and 2/12 count
        // Refrigerated as a trailer next to the CurtainSide, and the Renault as the only truck.
        Open(6, 30000);
        Prefs.SetTruckBought("Refrigerated");
        Prefs.MoneySpent = 15000;
        Run("click UI/SettingsPanel/Header/Navigation", "click UI/SettingsPanel/Navigation/Panel/Profile/Stats");
        string c = "UI/SettingsPanel/Navigation/Company/Content/";
        Assert.Equal("1/7", Text(c + "Vals/TrucksVal"));
        Assert.Equal("2/12", Text(c + "Vals/TrailersVal"));
        Assert.Equal("€ 15.000", Text(c + "Vals/MoneySpentVal"));
        Assert.Equal("Lvl 6", Text(c + "Lvl"));
        // No player name is set, so the profile name is expected to be Guest.
        Assert.Equal("Guest", Text(c + "Name"));
    }
}
