/*
 * Checks the traffic cars against the player's truck inside the Game scene. Tests move the player
 * truck or a traffic vehicle with Run commands. They then sample TSSimpleCar2 and TSTrafficAI
 * state or child objects over a number of frames. Blinkers are sampled at fixed frame steps
 * because they flash, so a single read can miss them.
 */
using System.Linq;
using LostPolygon.SwiftShadows;
using UnityEngine;
using Xunit;

public class TrafficTests
{
    [Fact]
    public void CarsDriveTheirLanesNearTheTruckBlinkThroughABendAndStopBehindTheParkedTruck()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 1.2");
        // After 1.2 seconds at least one traffic car near the start has its wheel detail switched
        // on.
        Assert.Contains(GameObject.Find("TrafficCarsContainer").transform.Cast<Transform>(), c => c.Find("Wheels").gameObject.activeSelf);
        // The player truck is parked here; Truck1 then takes a bend and Truck2 queues behind the
        // parked truck.
        Run("move Truck/Renault -200 0 -103 0");
        var truck = GameObject.Find("TrafficCarsContainer/Truck1").GetComponent<TSSimpleCar2>();
        GameObject light = truck.turnRightLight, trailerLight = truck.trailer.transform.Find("Lights/Signal/SignalRight").gameObject;
        bool seenOn = false, together = true;
        // 50 samples 12 frames apart (600 frames): the right signal must be lit in at least one
        // sample, and the cab and trailer lamps must match in every sample.
        for (int i = 0; i < 50; i++)
        {
            Run("frames 12");
            seenOn |= light.activeSelf; together &= light.activeSelf == trailerLight.activeSelf;
        }
        Assert.True(seenOn && together);
        // Once the bend is past, all signals are off.
        Assert.False(light.activeSelf || trailerLight.activeSelf || truck.turnLeftLight.activeSelf);
        Transform first = GameObject.Find("TrafficCarsContainer/Truck2").transform;
        Run("wait 5");
        Vector3 stopped = first.position;
        Run("wait 1");
        // Same position after one more second, so Truck2 has come to a stop.
        Assert.Equal(stopped, first.position);
        // It stopped before reaching the parked truck at x = -200 and did no damage, since the
        // damage gauge is still full.
        Assert.True(first.position.x > -195);
        Assert.Equal(1f, Fill("UI/DashBoard/TruckDamage/Radial"));
        Run("move Truck/Renault -20 0 -95 0", "wait 1");
        // Once the player truck is moved away, Truck2 drives on and ends more than one unit
        // further along negative x.
        Assert.True(first.position.x < stopped.x - 1);
    }

    [Fact]
    public void ARammedCarCutsItsEngine()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 3");
        Transform car = GameObject.Find("TrafficCarsContainer/Car1").transform;
        var ai = car.GetComponent<TSTrafficAI>();
        // Three seconds in, Car1 drives faster than 5 and has not crashed.
        Assert.True(ai.currentSpeed > 5 && !ai.crashed);
        GameObject player = GameObject.Find("Truck/Renault");
        // The player is placed 12 units behind the car, facing the same way and moving 10 faster,
        // so it rams the car from behind.
        player.transform.position = car.position - car.forward * 12;
        player.transform.rotation = car.rotation;
        player.GetComponent<Rigidbody>().velocity = car.forward * (ai.currentSpeed + 10);
        // After the hit the player is stopped and moved away, so the later slowdown comes from the
        // car alone.
        Run("wait 0.5", "velocity Truck/Renault 0 0 0", "move Truck/Renault -20 0 -95 0");
        Assert.True(ai.crashed);
        float speed = ai.currentSpeed;
        Run("wait 1");
        // A crashed car keeps losing speed.
        Assert.True(ai.currentSpeed < speed);
    }

    [Fact]
    public void ARecycledTrucksNewTrailerBlinks()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 1");
        var truck = GameObject.Find("TrafficCarsContainer/Truck1").GetComponent<TSSimpleCar2>();
        GameObject old = truck.trailer;
        // Moving Truck1 2000 units away makes it be reused near the player within one frame, with
        // a trailer object other than the old one.
        Run("move TrafficCarsContainer/Truck1 0 0 -2000", "frames 1");
        Assert.True(truck.gameObject.activeSelf && (truck.transform.position - GameObject.Find("Truck/Renault").transform.position).magnitude < 250);
        Assert.NotSame(old, truck.trailer);
        truck.transform.Rotate(0, 90, 0);
        GameObject trailerLight = truck.trailer.transform.Find("Lights/Signal/SignalLeft").gameObject;
        bool seenOn = false;
        // 10 samples 6 frames apart: the new trailer's left signal has to light up at least once,
        // so its blinker is wired to the reused truck.
        for (int i = 0; i < 10; i++)
        {
            Run("frames 6");
            seenOn |= trailerLight.activeSelf;
        }
        Assert.True(seenOn);
    }

    [Theory]
    [InlineData(true, 12f)]
    [InlineData(true, 23f)]
    [InlineData(false, 12f)]
    public void NearTheTruckDetailIsOnFarAwayItIsOff(bool near, float hour)
    {
        GameHost.Setup(null, 1);
        Run("scene Game");
        Object.FindObjectOfType<TOD_Sky>().Cycle.Hour = hour;
        if (!near) Run("move TrafficCarsContainer/Truck1 -106 0 -300 180");
        Run("wait 1.2");
        var truck = GameObject.Find("TrafficCarsContainer/Truck1").GetComponent<TSSimpleCar2>();
        Transform t = truck.transform, sensor = t.Find("Player Sensor");
        // Wheels, lights, player sensor, shadow and trailer wheel are all on when near and all off
        // when far; the static sensor length flag is the reverse.
        Assert.All(new[] { t.Find("Wheels").gameObject.activeSelf, t.Find("Lights").gameObject.activeSelf, sensor.gameObject.activeSelf,
            t.Find("Shadow").GetComponent<SwiftShadow>().enabled, truck.trailer.transform.Find("Wheel").gameObject.activeSelf,
            !truck.GetComponent<TSTrafficAI>().staticPlayerSensorLenght }, on => Assert.Equal(near, on));
        // Only a far truck has its sensor box set to a depth of 7.
        Assert.Equal(!near, sensor.GetComponent<BoxCollider>().size.z == 7f);
        // Near trucks light the cab and trailer night lamps only after 18:00, so hour 23 turns
        // them on and hour 12 leaves them off.
        if (near) Assert.All(new[] { t.Find("Lights/Night"), truck.trailer.transform.Find("Lights/Night") }, n => Assert.Equal(hour > 18, n.gameObject.activeSelf));
    }
}
