using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreAdsTests
{
    const string Bg = "UI/SettingsPanel/Iap/Bg/";

    static string Run(params string[] lines) { return string.Concat(lines.Select(GameHost.Run)); }
    static bool On(string path) { return GameObject.Find(path)?.activeInHierarchy == true; }
    static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
    static string OpenStore() { return Run("scene Game", "wait 1", "click UI/Pause", "click UI/SettingsPanel/Header/RemoveAds"); }

    [Theory]
    [InlineData("remove_ads")]
    [InlineData("100_coins")]
    [InlineData("220_coins")]
    [InlineData("450_coins")]
    public void AnUnpaidPurchaseShowsTheReasonAndChangesNothing(string product)
    {
        GameHost.Setup(null, 1);
        string output = OpenStore() + Run("click " + Bg + product);
        Assert.DoesNotContain("error:", output);
        Assert.False(On(Bg + "LoadingStore") || On(Bg + "Contacting") || On(Bg + "Error/Try") || On(Bg + "Message"));
        Assert.Equal(product == "remove_ads" ? "€ 2,99" : "€ 0,99", Text(Bg + product + "/Price"));
        Assert.Equal("Error purchasing \r\n\r\n Reason : PaymentDeclined", Text(Bg + "Error/Text"));
        Assert.True(On(Bg + "Error/CloseError"));
        Assert.Equal((10000f, true), (Prefs.Money, Prefs.member));
    }

    [Fact]
    public void AStoreThatFailedToStartOffersTryAgain()
    {
        GameHost.Setup(null, 1);
        StandInStore.Unavailable = true;
        string output = OpenStore();
        Assert.Equal("Error Initializing Store", Text(Bg + "Error/Text"));
        output += Run("click " + Bg + "Error/CloseError", "click " + Bg + "Error/Close", "click UI/SettingsPanel/Header/RemoveAds", "click " + Bg + "100_coins");
        Assert.Equal("Error, stroe not initialized", Text(Bg + "Error/Text"));
        Assert.True(On(Bg + "LoadingStore") && On(Bg + "Error/Try") && !On(Bg + "Error/CloseError"));

        StandInStore.Unavailable = false;
        output += Run("click " + Bg + "Error/Try");
        Assert.DoesNotContain("error:", output);
        Assert.False(On(Bg + "Error") || On(Bg + "LoadingStore"));
        Assert.Equal("€ 0,99", Text(Bg + "100_coins/Price"));
    }

    [Theory]
    [InlineData("100_coins", 110000, "€ 110.000")]
    [InlineData("220_coins", 230000, "€ 230.000")]
    [InlineData("450_coins", 460000, "€ 460.000")]
    public void PaidCoinsAddToTheMoney(string product, float money, string balance)
    {
        GameHost.Setup(null, 1);
        string output = OpenStore();
        StandInStore.MarkNextPurchasePaid();
        output += Run("click " + Bg + product);
        Assert.DoesNotContain("error:", output);
        Assert.Equal(money, Prefs.Money);
        Assert.Equal(balance, Text("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance"));
        Assert.True(On(Bg + "Message") && !On(Bg + "Contacting") && !On(Bg + "Error"));
        Assert.True(Prefs.member);
    }

    [Fact]
    public void PaidAdRemovalTurnsTheAdsOff()
    {
        GameHost.Setup(null, 1);
        string output = OpenStore();
        Assert.True(On("Assets/Ads/Banner") && On("Assets/Ads/Interstitial"));
        StandInStore.MarkNextPurchasePaid();
        output += Run("click " + Bg + "remove_ads");
        Assert.DoesNotContain("error:", output);
        Assert.False(Prefs.member);
        Assert.False(On("Assets/Ads/Banner") || On("Assets/Ads/Interstitial") || On("UI/SettingsPanel/Header/RemoveAds"));
        Assert.True(On(Bg + "Message") && On(Bg + "remove_ads/hasReceipt"));
        Assert.Equal(10000f, Prefs.Money);
    }

    [Fact]
    public void TheBannerHidesWhileThePauseMenuIsOpenAndComesBackOnResume()
    {
        GameHost.Setup(null, 1);
        string output = Run("scene Game", "wait 7", "show Assets/Ads/Banner", "click UI/Pause", "show Assets/Ads/Banner",
            "click UI/SettingsPanel/Header/Resume", "show Assets/Ads/Banner");
        Assert.DoesNotContain("error:", output);
        Assert.Equal(new[] { "banner shown", "banner not shown", "banner shown" },
            output.Split('\n').Where(l => l.StartsWith("Assets/Ads/Banner")).Select(l => l.Split(", ")[1]));
    }

    [Theory]
    [InlineData("Rescue", "Truck/Renault", "position (-20.00, 0.00, -95.00)")]
    [InlineData("Repair", "UI/DashBoard/TruckDamage/Message/Image/Text", "Repaired!")]
    [InlineData("Gas", "UI/DashBoard/Fuel/Message/Image/Text", "Refilled!")]
    [InlineData("GasService", "UI/DashBoard/Fuel/Radial", "active, fill 1.00")]
    [InlineData("RepairService", "UI/DashBoard/TruckDamage/Radial", "active, fill 1.00")]
    [InlineData("GetJob", "UI/SettingsPanel/Navigation/Jobs/JobFromAd", "JobFromAd: active")]
    public void AWatchedVideoRewardsItsType(string type, string path, string seen)
    {
        GameHost.Setup(null, 1);
        string output = Run("scene Game", "wait 1", "move Truck/Renault 150 0 150");
        if (type == "GetJob") output += Run("click UI/Pause", "click UI/SettingsPanel/Navigation/Panel/NoJob/Button");
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.3f;
        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 0.3f;
        var video = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        video.type = type;
        video.ShowAd();
        output += Run("frames 2", "show " + path);
        Assert.DoesNotContain("error:", output);
        Assert.Contains(seen, output);
        Assert.Equal(10000f, Prefs.Money);
    }

    [Fact]
    public void AVideoThatIsNotLoadedSaysSoAndLoadsAgain()
    {
        GameHost.Setup(null, 1);
        StandInAds.NoFill = true;
        string output = Run("scene Game", "wait 1", "move Truck/Renault 150 0 150", "click UI/DashBoard/Tow Button");
        StandInAds.NoFill = false;
        output += Run("click UI/RescueMenu/Window/Video", "show UI/RescueMenu/Window/Video/Text", "click UI/RescueMenu/Window/Video");
        Assert.Contains("text \"Video Error\"", output);
        Assert.Contains("UI/RescueMenu/Window/Video: not interactable", output);

        output += Run("click UI/RescueMenu/Window/No", "click UI/DashBoard/Tow Button", "click UI/RescueMenu/Window/Video", "frames 1", "show Truck/Renault");
        Assert.DoesNotContain("error:", output);
        Assert.Contains("Truck/Renault: active, position (-20.00, 0.00, -95.00)", output);
    }
}
