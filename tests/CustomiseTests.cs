using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CustomiseTests
{
    const string TD = "UI/SettingsPanel/Garage/TruckDetail/";

    // Drives a Daf (saved colours Red/Red; bottom part 1 owned), opens the settings panel and the customisation.
    static string Open(float money)
    {
        GameHost.Setup(null, 1);
        Prefs.SetTruckBought("Daf");
        Prefs.SetBoughtBottomItem("Daf", 1);
        Prefs.CurrentTruck = "Daf";
        Prefs.Money = money;
        string output = GameHost.Run("scene Game") + GameHost.Run("click UI/Pause") + GameHost.Run("click UI/SettingsPanel/Header/Garage");
        RenderSettings.reflectionIntensity = 0.5f;
        return output + GameHost.Run("click UI/SettingsPanel/Garage/Customize");
    }

    static string Click(string clicks) { return string.Concat(clicks.Split(',').Select(c => GameHost.Run("click " + TD + c))); }

    [Theory]
    [InlineData(10000, true)]
    [InlineData(3499, false)]
    public void ApplyingAPaidCustomisationSavesItChargesItAndShowsItOnTheTruckAndTheShowcase(float money, bool paid)
    {
        string output = Open(money) + Click("Colors/Body/Blue,Options/Top/1,Apply,Sure/Bg/Yes");

        Assert.DoesNotContain("error:", output);
        Assert.Equal(paid ? money - 3500 : money, Prefs.Money);
        Assert.Equal(paid ? 3500 : 0, Prefs.MoneySpent);
        Assert.Equal(paid ? "Blue" : "Red", Prefs.TruckBottomColor);
        Assert.Equal(paid ? 1 : 0, Prefs.TruckTopItem);
        Assert.Equal(paid, Prefs.GetBoughtTopItem("Daf", 1));
        Assert.Equal(paid ? 1 : 0, GameObject.Find("Truck/Daf/Chassis/Head/Upgrade/Top").transform.childCount);
        Assert.Equal(!paid, GameObject.Find(TD + "NoMoney").activeInHierarchy);
        if (!paid) return;
        Assert.Equal("€ 6.500", GameObject.Find("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text);
        Assert.False(GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.activeSelf);
        Assert.Equal(0.5f, RenderSettings.reflectionIntensity);

        output = GameHost.Run("scene Welcome");
        Assert.DoesNotContain("error:", output);
        Assert.Equal(1, GameObject.Find("Bg/Daf(Clone)/Chassis/Head/Upgrade/Top").transform.childCount);
        Assert.Equal("Blue", GameObject.Find("Bg/Daf(Clone)/Chassis/Body").GetComponent<MeshRenderer>().material.GetTexture("_DetailAlbedoMap").name);
    }

    [Fact]
    public void APartWithoutAPlacementEntryIsStillFittedAndSaved()
    {
        string output = Open(10000) + Click("Options/Middle/3,Apply,Sure/Bg/Yes");
        Assert.DoesNotContain("error:", output);
        Assert.Equal((6000f, 3), (Prefs.Money, Prefs.TruckMiddleItem));
        Assert.Equal(1, GameObject.Find("Truck/Daf/Chassis/Upgrade/Middle").transform.childCount);
    }

    [Theory]
    [InlineData("Colors/Body/Blue", "€ 500")]
    [InlineData("Colors/Body/Blue,Colors/Head/Green", "€ 1.000")]
    [InlineData("Colors/Body/Blue,Colors/Body/Red", "€ 0,00")]
    [InlineData("Options/Top/1,Options/Top/2,Options/Middle/1", "€ 6.000")]
    [InlineData("Options/Top/1,Options/Middle/2,Options/Top/Remove", "€ 3.000")]
    [InlineData("Options/Bottom/1,Colors/Head/Blue", "€ 500")]
    public void TheTotalAddsChangedColoursAndUnownedPartsAndDropsRemovedOnes(string clicks, string total)
    {
        string output = Open(100000) + Click(clicks);

        Assert.DoesNotContain("error:", output);
        Assert.Equal("Total : " + total, GameObject.Find(TD + "Apply/Text").GetComponent<Text>().text);
        Assert.EndsWith(total + " ?", GameObject.Find(TD + "Sure/Bg/Text").GetComponent<Text>().text);
        Assert.True(GameObject.Find(TD + "Options/Bottom/1/Owned").activeSelf);
        Assert.False(GameObject.Find(TD + "Options/Bottom/1/Price").activeSelf);
    }
}
