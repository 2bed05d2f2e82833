/*
 * Tests the garage customisation of a truck by clicking through the UI and then checking the money
 * charged, the saved colour and part choices, the parts fitted in the scene and the price shown
 * before applying. Each test starts from Open, which builds a fresh game from a known save before
 * any click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CustomiseTests
{
    /// <summary>
    /// Path of the truck detail panel; Open and the assertions put it in front of their relative
    /// paths.
    /// </summary>
    const string TD = "UI/SettingsPanel/Garage/TruckDetail/";

    // Drives a Daf (saved colours Red/Red; bottom part 1 owned), opens the customisation and clicks the given paths in it.
    static void Open(float money, string clicks)
    {
        GameHost.Setup(null, 1);
        Prefs.SetTruckBought("Daf");
        Prefs.SetBoughtBottomItem("Daf", 1);
        Prefs.CurrentTruck = "Daf";
        Prefs.Money = money;
        Run("scene Game", "click UI/Pause", "click UI/SettingsPanel/Header/Garage");
        // Set after reaching the garage, so the paid case can check that customising and applying
        // leave it at 0.5.
        RenderSettings.reflectionIntensity = 0.5f;
        Run("click UI/SettingsPanel/Garage/Customize");
        // Each comma-separated entry becomes one click under the truck detail panel, run in the
        // given order.
        Run(clicks.Split(',').Select(c => "click " + TD + c).ToArray());
    }

    /// <summary>
    /// The paid case is charged 3500 for the blue body plus top part 1; 3499 is one short, so
    /// nothing is bought, the saved Red and top 0 remain, and NoMoney shows.
    /// </summary>
    [Theory]
    [InlineData(10000, true)]
    [InlineData(3499, false)]
    public void ApplyingAPaidCustomisationSavesItChargesItAndShowsItOnTheTruckAndTheShowcase(float money, bool paid)
    {
        Open(money, "Colors/Body/Blue,Options/Top/1,Apply,Sure/Bg/Yes");
        Assert.Equal(paid ? money - 3500 : money, Prefs.Money);
        Assert.Equal(paid ? 3500 : 0, Prefs.MoneySpent);
        Assert.Equal(paid ? "Blue" : "Red", Prefs.TruckBottomColor);
        Assert.Equal(paid ? 1 : 0, Prefs.TruckTopItem);
        Assert.Equal(paid, Prefs.GetBoughtTopItem("Daf", 1));
        Assert.Equal(paid ? 1 : 0, GameObject.Find("Truck/Daf/Chassis/Head/Upgrade/Top").transform.childCount);
        Assert.Equal(!paid, Shown(TD + "NoMoney"));
        if (!paid) return;
        // 10000 minus 3500 gives 6500, shown with a dot as the thousands separator.
        Assert.Equal("€ 6.500", Text("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance"));
        Assert.False(Shown("Assets/TruckDetail"));
        Assert.Equal(0.5f, RenderSettings.reflectionIntensity);

        // Reloading Welcome checks that the applied choices also reach the showcase copy of the
        // Daf there.
        Run("scene Welcome");
        Assert.Equal(1, GameObject.Find("Bg/Daf(Clone)/Chassis/Head/Upgrade/Top").transform.childCount);
        Assert.Equal("Blue", GameObject.Find("Bg/Daf(Clone)/Chassis/Body").GetComponent<MeshRenderer>().material.GetTexture("_DetailAlbedoMap").name);
    }

    [Fact]
    public void APartWithoutAPlacementEntryIsStillFittedAndSaved()
    {
        // Middle part 3 costs 4000 (10000 to 6000); it must be saved and appear under
        // Chassis/Upgrade/Middle, not under the head as the top part does.
        Open(10000, "Options/Middle/3,Apply,Sure/Bg/Yes");
        Assert.Equal((6000f, 3), (Prefs.Money, Prefs.TruckMiddleItem));
        Assert.Equal(1, GameObject.Find("Truck/Daf/Chassis/Upgrade/Middle").transform.childCount);
    }

    [Fact]
    public void APartPickedOnOneTruckIsNotFittedFreeToTheNextOne()
    {
        Open(10000, "Options/Top/1,Close");
        // The Renault is then driven and applied without any new pick; it must charge nothing and
        // keep top item 0, so the Daf's unapplied pick does not carry over.
        Run("click UI/SettingsPanel/Garage/Garage/ScrollView/Viewport/Content/Renault", "click UI/SettingsPanel/Garage/Garage/Detail/Panel/DriveButton",
            "click UI/SettingsPanel/Garage/Customize", "click " + TD + "Apply", "click " + TD + "Sure/Bg/Yes");
        Assert.Equal((10000f, 0), (Prefs.Money, Prefs.TruckTopItem));
    }

    /// <summary>
    /// Each changed colour adds 500 and choosing the saved colour again drops it; only the last
    /// pick per slot counts, Remove drops that slot, and zero is written as 0,00.
    /// </summary>
    [Theory]
    [InlineData("Colors/Body/Blue", "€ 500")]
    [InlineData("Colors/Body/Blue,Colors/Head/Green", "€ 1.000")]
    [InlineData("Colors/Body/Blue,Colors/Body/Red", "€ 0,00")]
    [InlineData("Options/Top/1,Options/Top/2,Options/Middle/1", "€ 6.000")]
    [InlineData("Options/Top/1,Options/Middle/2,Options/Top/Remove", "€ 3.000")]
    [InlineData("Options/Bottom/1,Colors/Head/Blue", "€ 500")]
    public void TheTotalAddsChangedColoursAndUnownedPartsAndDropsRemovedOnes(string clicks, string total)
    {
        Open(100000, clicks);
        Assert.Equal("Total : " + total, Text(TD + "Apply/Text"));
        Assert.EndsWith(total + " ?", Text(TD + "Sure/Bg/Text"));
        // Bottom part 1 is owned from Open's setup, so it shows Owned instead of a price whatever
        // was clicked.
        Assert.True(Shown(TD + "Options/Bottom/1/Owned") && !Shown(TD + "Options/Bottom/1/Price"));
    }
}
