/*
 * Exercises the in-app store and the ad placements through scripted UI commands. Each test calls
 * GameHost.Setup, opens the Game scene and steers it with Run command strings. It reads results
 * back through Shown, Text and Show, or straight from Prefs and components. StandInStore and
 * StandInAds flags are set before the step they should affect and cleared afterwards. Money starts
 * at 10000 in every test here, so any change to it shows up as a different total.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class StoreAdsTests
{
    /// <summary>
    /// Path prefix shared by every store widget; product buttons are children named after the
    /// product id.
    /// </summary>
    const string Bg = "UI/SettingsPanel/Iap/Bg/";

    /// <summary>
    /// Purchases can only be clicked after this sequence: load the scene, give it a second, pause,
    /// then press RemoveAds to reach the store panel.
    /// </summary>
    static void OpenStore() { Run("scene Game", "wait 1", "click UI/Pause", "click UI/SettingsPanel/Header/RemoveAds"); }

    [Theory]
    [InlineData("remove_ads")]
    [InlineData("100_coins")]
    public void AnUnpaidPurchaseShowsTheReasonAndChangesNothing(string product)
    {
        GameHost.Setup(null, 1);
        OpenStore();
        Run("click " + Bg + product);
        // A declined purchase must leave no loading, contacting, retry or success widget behind,
        // only the error text with its close button.
        Assert.False(Shown(Bg + "LoadingStore") || Shown(Bg + "Contacting") || Shown(Bg + "Error/Try") || Shown(Bg + "Message"));
        Assert.Equal("Error purchasing \r\n\r\n Reason : PaymentDeclined", Text(Bg + "Error/Text"));
        Assert.True(Shown(Bg + "Error/CloseError"));
        // Both fields keep their starting values: 10000 money, and member still true, which is the
        // state in which ads are on.
        Assert.Equal((10000f, true), (Prefs.Money, Prefs.member));
    }

    [Fact]
    public void AStoreThatFailedToStartOffersTryAgain()
    {
        GameHost.Setup(null, 1);
        // Set before the store opens, so store start-up fails and the error panel opens with the
        // panel.
        StandInStore.Unavailable = true;
        OpenStore();
        Assert.Equal("Error Initializing Store", Text(Bg + "Error/Text"));
        // Closing both error layers and reopening the store does not retry start-up, so buying
        // still hits the uninitialised store.
        Run("click " + Bg + "Error/CloseError", "click " + Bg + "Error/Close", "click UI/SettingsPanel/Header/RemoveAds", "click " + Bg + "100_coins");
        Assert.Equal("Error, stroe not initialized", Text(Bg + "Error/Text"));
        // In this state the panel offers Try instead of CloseError and keeps the loading indicator
        // up.
        Assert.True(Shown(Bg + "LoadingStore") && Shown(Bg + "Error/Try") && !Shown(Bg + "Error/CloseError"));

        StandInStore.Unavailable = false;
        // Try restarts the store; with Unavailable cleared it succeeds and the whole error and
        // loading layer goes away.
        Run("click " + Bg + "Error/Try");
        Assert.False(Shown(Bg + "Error") || Shown(Bg + "LoadingStore"));
    }

    [Theory]
    [InlineData("100_coins", 110000, "€ 110.000")]
    [InlineData("220_coins", 230000, "€ 230.000")]
    [InlineData("450_coins", 460000, "€ 460.000")]
    public void PaidCoinsAddToTheMoney(string product, float money, string balance)
    {
        GameHost.Setup(null, 1);
        OpenStore();
        // Only the next purchase is marked paid, so it has to be set after the store opens and
        // just before the click.
        StandInStore.MarkNextPurchasePaid();
        Run("click " + Bg + product);
        Assert.Equal(money, Prefs.Money);
        Assert.Equal(balance, Text("UI/SettingsPanel/Navigation/Panel/Profile/Panel/Balance"));
        Assert.True(Shown(Bg + "Message") && !Shown(Bg + "Contacting") && !Shown(Bg + "Error"));
        // Buying coins leaves the ad flag alone.
        Assert.True(Prefs.member);
    }

    [Fact]
    public void PaidAdRemovalTurnsTheAdsOff()
    {
        GameHost.Setup(null, 1);
        OpenStore();
        // Both ad placements are visible before the purchase, so the later check shows a real
        // change.
        Assert.True(Shown("Assets/Ads/Banner") && Shown("Assets/Ads/Interstitial"));
        StandInStore.MarkNextPurchasePaid();
        Run("click " + Bg + "remove_ads");
        Assert.False(Prefs.member);
        // A paid removal hides both ad placements and the RemoveAds header button, and clears
        // member.
        Assert.False(Shown("Assets/Ads/Banner") || Shown("Assets/Ads/Interstitial") || Shown("UI/SettingsPanel/Header/RemoveAds"));
        // The product button gets a receipt mark next to the success message.
        Assert.True(Shown(Bg + "Message") && Shown(Bg + "remove_ads/hasReceipt"));
        Assert.Equal(10000f, Prefs.Money);
    }

    [Fact]
    public void TheBannerHidesWhileThePauseMenuIsOpenAndComesBackOnResume()
    {
        GameHost.Setup(null, 1);
        // Seven seconds pass before the first check, so the banner has been shown by then.
        Run("scene Game", "wait 7");
        Assert.Contains("banner shown", Show("Assets/Ads/Banner"));
        Run("click UI/Pause");
        Assert.Contains("banner not shown", Show("Assets/Ads/Banner"));
        Run("click UI/SettingsPanel/Header/Resume");
        Assert.Contains("banner shown", Show("Assets/Ads/Banner"));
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
        // The truck is moved away from (-20, 0, -95), so a Rescue reward that puts it back there
        // is visible.
        Run("scene Game", "wait 1", "move Truck/Renault 150 0 150");
        // GetJob is only offered from the pause menu's no-job panel, which is opened before the
        // video.
        if (type == "GetJob") Run("click UI/Pause", "click UI/SettingsPanel/Navigation/Panel/NoJob/Button");
        // Both gauges are lowered to 0.3, so a refill or repair reward reads as fill 1.00.
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 0.3f;
        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 0.3f;
        var video = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        video.type = type;
        video.ShowAd();
        // Two frames let the reward apply before the target's state is printed.
        Assert.Contains(seen, Run("frames 2", "show " + path));
        // No reward type changes the money.
        Assert.Equal(10000f, Prefs.Money);
    }

    [Fact]
    public void AVideoAfterQuitAndPlayGrantsOnlyItsOwnReward()
    {
        GameHost.Setup(null, 1);
        // A Rescue video is watched first, then the game is quit and played again. Afterwards the
        // RepairGas Watch button plays a second video.
        Run("scene Game", "wait 2", "move Truck/Renault -900 0 -50", "click UI/DashBoard/Tow Button", "click UI/RescueMenu/Window/Video",
            "frames 2", "click UI/Pause", "click UI/SettingsPanel/Header/Quit", "frames 2", "click UI/Play", "wait 2", "move Truck/Renault 100 0 60", "wait 1",
            "click UI/RepairGas/Bg/Watch", "frames 2");
        Assert.Equal("Truck\r\nRefilled!", Text("UI/DashBoard/Fuel/Message/Image/Text"));
        // The truck stays where it was moved, so the earlier Rescue reward did not fire again with
        // the later video.
        Assert.Equal(new Vector3(100, 0, 60), GameObject.Find("Truck/Renault").transform.position);
    }

    [Fact]
    public void AVideoThatIsNotLoadedSaysSoAndLoadsAgain()
    {
        GameHost.Setup(null, 1);
        // NoFill is only set while the tow menu opens, so that ad load fails while later loads
        // succeed.
        StandInAds.NoFill = true;
        Run("scene Game", "wait 1", "move Truck/Renault 150 0 150", "click UI/DashBoard/Tow Button");
        StandInAds.NoFill = false;
        // The first click on the unloaded video shows "Video Error" and leaves the button not
        // interactable, which the second click reports.
        string output = Run("click UI/RescueMenu/Window/Video", "show UI/RescueMenu/Window/Video/Text", "click UI/RescueMenu/Window/Video");
        Assert.Contains("text \"Video Error\"", output);
        Assert.Contains("UI/RescueMenu/Window/Video: not interactable", output);

        // Closing with No and reopening the tow menu loads the video again, and this time Rescue
        // moves the truck to (-20, 0, -95).
        Run("click UI/RescueMenu/Window/No", "click UI/DashBoard/Tow Button", "click UI/RescueMenu/Window/Video", "frames 1");
        Assert.StartsWith("active, position (-20.00, 0.00, -95.00)", Show("Truck/Renault"));
    }
}
