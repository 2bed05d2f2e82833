using LostPolygon.SwiftShadows;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    [Fact]
    public void ACarDrivesUnderItsThrottleAndCrashesIntoTheTruck()
    {
        GameHost.Setup(null, 1);
        string o = GameHost.Run("scene Game") + GameHost.Run("wait 1");
        var car = GameObject.Find("TrafficCarsContainer/Car1");
        var ai = car.GetComponent<TSTrafficAI>();
        o += GameHost.Run("move TrafficCarsContainer/Car1 -20 0 -60 180") + GameHost.Run("wait 2");
        Assert.True(car.transform.position.z < -70 && ai.currentSpeed > 5);
        Assert.NotEqual(0f, car.transform.Find("Wheels/FL").localEulerAngles.x);
        Assert.False(ai.crashed);
        o += GameHost.Run("wait 1.5");
        Assert.True(ai.crashed);
        float speed = ai.currentSpeed;
        o += GameHost.Run("wait 1");
        Assert.True(ai.currentSpeed < speed);
        Assert.DoesNotContain("error:", o);
    }

    [Fact]
    public void SteeringHardBlinksTheTurnSignalsOfTheCarAndItsTrailerUntilStraight()
    {
        GameHost.Setup(null, 1);
        string o = GameHost.Run("scene Game") + GameHost.Run("wait 1");
        var truck = GameObject.Find("TrafficCarsContainer/Truck1").GetComponent<TSSimpleCar2>();
        GameObject light = truck.turnLeftLight, trailerLight = truck.trailer.transform.Find("Lights/Signal/SignalLeft").gameObject;
        truck.GetComponent<TSTrafficAI>().steering = -0.5f;
        bool seenOn = false, seenOff = false, together = true;
        for (int i = 0; i < 30; i++)
        {
            o += GameHost.Run("frames 2");
            seenOn |= light.activeSelf; seenOff |= !light.activeSelf; together &= light.activeSelf == trailerLight.activeSelf;
        }
        Assert.True(seenOn && seenOff && together);
        truck.GetComponent<TSTrafficAI>().steering = 0;
        o += GameHost.Run("wait 1");
        Assert.False(light.activeSelf || trailerLight.activeSelf || truck.turnRightLight.activeSelf);
        Assert.DoesNotContain("error:", o);
    }

    [Theory]
    [InlineData(true, 12f)]
    [InlineData(true, 23f)]
    [InlineData(false, 12f)]
    public void NearTheTruckDetailIsOnFarAwayItIsOff(bool near, float hour)
    {
        GameHost.Setup(null, 1);
        string o = GameHost.Run("scene Game");
        Object.FindObjectOfType<TOD_Sky>().Cycle.Hour = hour;
        if (near) o += GameHost.Run("move TrafficCarsContainer/Truck1 -40 0 -60 180");
        o += GameHost.Run("wait 1.2");
        var truck = GameObject.Find("TrafficCarsContainer/Truck1").GetComponent<TSSimpleCar2>();
        Transform t = truck.transform, sensor = t.Find("Player Sensor");
        Assert.All(new[] { t.Find("Wheels").gameObject.activeSelf, t.Find("Lights").gameObject.activeSelf, sensor.gameObject.activeSelf,
            t.Find("Shadow").GetComponent<SwiftShadow>().enabled, truck.trailer.transform.Find("Wheel").gameObject.activeSelf,
            !truck.GetComponent<TSTrafficAI>().staticPlayerSensorLenght }, on => Assert.Equal(near, on));
        Assert.Equal(near ? 12f : 7f, sensor.GetComponent<BoxCollider>().size.z);
        if (near) Assert.All(new[] { t.Find("Lights/Night"), truck.trailer.transform.Find("Lights/Night") }, n => Assert.Equal(hour > 18, n.gameObject.activeSelf));
        Assert.DoesNotContain("error:", o);
    }
}
