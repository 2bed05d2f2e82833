using UnityEngine;
using Xunit;

public class WelcomeSceneTests
{
    [Fact]
    public void MenuStartsForASignedOutGuest()
    {
        GameHost.Setup(null, 1);
        Assert.Equal("scene Welcome loaded\n", GameHost.Run("scene Welcome"));
        Assert.Equal("UI/Header/Profile/Name: active, text \"Guest\"\n", GameHost.Run("show UI/Header/Profile/Name"));
        Assert.Equal("UI/Header/Profile/LvlVal: active, text \"1\"\n", GameHost.Run("show UI/Header/Profile/LvlVal"));
        Assert.StartsWith("Bg/Renault(Clone): active", GameHost.Run("show Bg/Renault(Clone)"));
        Assert.StartsWith("Bg/Container(Clone): active", GameHost.Run("show Bg/Container(Clone)"));
        foreach (string part in new[] { "Head", "Body" })
            Assert.Equal("Yellow", GameObject.Find("Bg/Renault(Clone)/Chassis/" + part).GetComponent<MeshRenderer>().sharedMaterial.GetTexture("_DetailAlbedoMap").name);
        Assert.StartsWith("UI/Signing: inactive", GameHost.Run("show UI/Signing"));
        Assert.StartsWith("UI/EnterName: active", GameHost.Run("show UI/EnterName"));
        Assert.StartsWith("UI/LeaderBoard/Error: active", GameHost.Run("show UI/LeaderBoard/Error"));
    }
}
