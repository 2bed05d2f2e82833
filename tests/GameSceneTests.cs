using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameSceneTests
{
    [Fact]
    public void FirstStartFadesInWithTheTruckAtItsSpawnPoint()
    {
        GameHost.Setup(null, 1);
        string output = GameHost.Run("scene Game") + GameHost.Run("wait 5");
        Assert.DoesNotContain("error:", output);
        Assert.Null(GameObject.Find("UI/Transition"));
        Assert.Equal(GameObject.FindWithTag("SpawnPoint").transform.position, GameObject.Find("Truck/Renault").transform.position);
        Assert.Equal(1f, GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount);
        Assert.Equal(1f, GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount);
        Assert.True(GameObject.Find("UI/StartEngine").activeInHierarchy);
    }
}
