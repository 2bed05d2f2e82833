// The Game scene's world: camera, map, areas, truck root, assets, traffic.
using System;
using System.Collections.Generic;
using System.Linq;
using DigitalRuby.RainMaker;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using LostPolygon.SwiftShadows;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;

public static class GameWorld
{
    public static void Build()
    {
        // The main camera carries Init and a VehicleCameraController that starts disabled.
        var cam = Kit.Make("Main Camera", typeof(Camera), typeof(Init), typeof(VehicleCameraController));
        cam.tag = "MainCamera";
        cam.GetComponent<Camera>().farClipPlane = 3000;
        cam.GetComponent<VehicleCameraController>().enabled = false;
        cam.GetComponent<VehicleCameraController>().m_cameraModes = new CameraMode[0]; // a serialized array comes empty, not null
        var init = cam.GetComponent<Init>();
        // init also gets the sky further down, once the sky dome exists.
        init.RememberPosition = true;

        // Per city: map streaming, stations, job board, ground; city, delivery and spawn areas.
        Material grass = Mat("Grass"), road = Mat("Road");
        string[] cities = World.Cities.Keys.ToArray();
        foreach (string c in cities)
        {
            // p is the city centre and d the delivery area 80 toward -z. A centre at (0,0,0) puts
            // repair at (80,0,60), gas at (100,0,60), the job board at (60,0,60) and delivery at
            // (0,0,-80).
            Vector3 p = World.Cities[c], d = p + new Vector3(0, 0, -80);
            string station = "Map/Cities/" + c + "/" + c + "Repair/";
            var repair = Trigger<RepairAndGas>(station + "Repair", p + new Vector3(80, 0, 60), new Vector3(12, 6, 12));
            repair.Type = "Repair"; repair.price = 3;
            var gas = Trigger<RepairAndGas>(station + "Gas", p + new Vector3(100, 0, 60), new Vector3(12, 6, 12));
            gas.Type = "Gas"; gas.price = 2;
            Trigger<OpenJobList>(station + "Jobs", p + new Vector3(60, 0, 60), new Vector3(12, 6, 12));
            Ground("Map/Cities/" + c + "/Road", p, new Vector3(300, 1, 300), grass, road);
            // The map-loading trigger is 400 by 400, reaching 50 beyond the 300 by 300 ground and
            // city area on each side.
            Trigger<LoadMap>("Map/LoadMap/" + c + "Load", p, new Vector3(400, 100, 400));
            // Each city gets one job to every other city, with World.Km's distance; Enum.Parse
            // throws unless each city name is also a Custom.Cities member.
            Trigger<SetCity>("Areas/Cities/" + c, p, new Vector3(300, 50, 300)).jobs = cities.Where(o => o != c)
                .Select(o => new SetCity.Job { City = Enum.Parse<Custom.Cities>(o), Km = World.Km(c, o) }).ToArray();
            var area = Trigger<DeliverArea>("Areas/DeliverAreas/" + c, d, new Vector3(80, 20, 80)).gameObject;
            // ParkPoint sits 25 along the delivery area's local z.
            Kit.Make(area, "ParkPoint").transform.localPosition = new Vector3(0, 0, 25);
            // Truck spawn at x -20, z -15 from the delivery centre; trailer spawn at x +20, z -15.
            At("Areas/SpawnPoints/" + c + "/TruckSpawn", d + new Vector3(-20, 0, -15));
            At("Areas/SpawnPoints/" + c + "/TrailerSpawn", d + new Vector3(20, 0, -15));
        }
        // Only Berlin's truck spawn gets the SpawnPoint tag.
        Kit.Make("Areas/SpawnPoints/Berlin/TruckSpawn").tag = "SpawnPoint";
        Ground("Map/Highway/Road", new Vector3(-500, 0, -500), new Vector3(800, 1, 800), grass, road);
        Trigger<LoadMap>("Map/LoadMap/HighwayLoad", new Vector3(-500, 0, -500), new Vector3(800, 100, 800));
        // The tube is 30 wide and 100 long along z, centred at z -106, with a 200 by 200 loading
        // trigger around it.
        Trigger<TunnelEnterExit>("Map/Tunnel/Tube", new Vector3(-500, 0, -106), new Vector3(30, 10, 100));
        Trigger<LoadMap>("Map/LoadMap/TunnelLoad", new Vector3(-500, 0, -106), new Vector3(200, 100, 200));

        // The truck root: Init puts the truck here; the minimap camera holds the traffic spawner until then.
        var navCam = Kit.Make("Truck/Camera", typeof(Camera), typeof(NavigationCamera));
        navCam.GetComponent<Camera>().enabled = false;
        navCam.GetComponent<NavigationCamera>().height = 80;
        navCam.GetComponent<NavigationCamera>().distance = 10;
        // A 60 by 60 trigger placed at the world origin when built; it gets the same grass
        // instance that Ground puts on from afar.
        Trigger<CheckSplat>("Truck/Camera/TrafficSpawner/SplatCheck", Vector3.zero, new Vector3(60, 20, 60)).grass = grass;
        var arrow = Kit.Make("Truck/Arrow", typeof(LookatTarget), typeof(FollowTarget));
        arrow.GetComponent<FollowTarget>().offset = new Vector3(0, 6, 0);
        arrow.SetActive(false);

        var banner = Kit.Add<BannerAd>("Assets/Ads/Banner");
        banner.showAfter = 5; banner.showTime = 60;
        Kit.Make("Assets/Ads/Interstitial", typeof(InterstitialAdManager));
        Kit.Make("Assets/Ads/RewardedVideo", typeof(RewardedAdsManager));
        Kit.Hide("Assets/Ads/Banner", "Assets/Ads/Interstitial", "Assets/Ads/RewardedVideo");

        // The menu map lies in MenuNavigation's local x/y plane; its pins, routes and camera share it (JobList, OrbitMap).
        var menu = Kit.Make("Assets/MenuNavigation").transform;
        menu.position = new Vector3(17000, -1000, 332);
        // Rotating 90 about x lays the local x/y plane flat in the world x/z plane, with local -z
        // pointing up.
        menu.rotation = Quaternion.Euler(90, 0, 0);
        // Maps world x/z to map x/y at a tenth of the scale after shifting by 500. A city at x
        // -500, z -500 pins at (1039, -1065); one at x 500, z 0 pins at (1139, -1015).
        Func<string, Vector3> pin = c => new Vector3(1039 + (World.Cities[c].x + 500) / 10, -1065 + (World.Cities[c].z + 500) / 10, 0);
        foreach (string c in cities)
        {
            var p = Kit.Make(menu.gameObject, "Canvas/Pins/" + c);
            p.transform.localPosition = pin(c);
            Kit.Make(p, "To").SetActive(false);
            Kit.Make(p, "Image", typeof(Image));
            // The ordinal test keeps only pairs where c sorts first, so each pair of cities gets
            // one route, named "first-second", with control points at both pins.
            foreach (string o in cities.Where(o => string.CompareOrdinal(c, o) < 0))
            {
                var route = Kit.Make(menu.gameObject, "Navs/" + c + "-" + o, typeof(CurvySpline));
                Kit.Make(route, "CP0", typeof(CurvySplineSegment)).transform.localPosition = pin(c);
                Kit.Make(route, "CP1", typeof(CurvySplineSegment)).transform.localPosition = pin(o);
                route.SetActive(false);
            }
        }
        var tractor = Kit.Make("Assets/MenuNavigation/Tractor", typeof(SplineController));
        Kit.Make(tractor, "Shadow");
        tractor.SetActive(false);
        // Local z -100 puts NavCam 100 above the map plane, over the pin of a city at x -500, z
        // -500.
        Kit.Make("Assets/MenuNavigation/NavCam").transform.localPosition = new Vector3(1039, -1065, -100);
        Kit.Make("Assets/MenuNavigation/NavCam/MenuNavCam", typeof(Camera), typeof(MenuNavigationCamera)).GetComponent<MenuNavigationCamera>().bcolor = new Color(0.8f, 0.8f, 0.8f);

        var weather = Kit.Make("Assets/Weather", typeof(WeatherTs), typeof(AudioSource)).GetComponent<WeatherTs>();
        weather.RoadMaterials = new[] { road };
        weather.rainMinuteMin = 1; weather.rainMinuteMax = 3; weather.durationMin = 1; weather.durationMax = 2;

        var sky = Kit.Add<TOD_Sky>("Assets/Sky Dome");
        sky.Atmosphere.Brightness = 1.5f;
        // Fog ends at 1500, half the main camera's far plane of 3000.
        RenderSettings.fogEndDistance = 1500;
        sky.Components.LightSource = Kit.Add<Light>("Assets/Sky Dome/Light");
        Kit.Make("Assets/Sky Dome/Lightning/1");
        Kit.Make("Assets/Sky Dome/Lightning/2");
        Kit.Hide("Assets/Sky Dome/Lightning");
        init.sky = sky;

        Kit.Make("Assets/Rain", typeof(RainScript));
        // Two four-second mono thunder clips.
        Kit.Make("Assets/Rain/Ligtning", typeof(Ligtning), typeof(Light)).GetComponent<Ligtning>().strikeSound = new[] { Clip("Thunder1"), Clip("Thunder2") };
        Kit.Hide("Assets/Rain/Ligtning", "Assets/Rain");

        var orbit = Kit.Add<MouseOrbit>("Assets/TruckDetail/Camera");
        Kit.Add<Camera>("Assets/TruckDetail/Camera").transform.localPosition = new Vector3(0, 1, -9);
        orbit.distance = 9; orbit.xSpeed = 120; orbit.ySpeed = 120; orbit.yMinLimit = 0; orbit.yMaxLimit = 60;
        orbit.distanceMin = 6; orbit.distanceMax = 14;
        // The showroom sits at x -20000, away from the map, and starts inactive; its orbit camera
        // stays 6 to 14 away and 0 to 60 up.
        At("Assets/TruckDetail", new Vector3(-20000, 0, 0)).SetActive(false);

        var skid = Kit.Make("RCC_Skidmarks", typeof(MeshFilter), typeof(MeshRenderer), typeof(RCC_Skidmarks)).GetComponent<RCC_Skidmarks>();
        skid.markWidth = 0.3f; skid.groundOffset = 0.02f;

        // Traffic: a lane each way (3 right of the middle, a point every 10) from each city's centre along its street to
        // its hub, on the highway to another city's hub and in along that city's street; two cars and two trucks with
        // trailers, parked beyond Rome and Madrid until the spawner on the truck places them around it.
        var lanes = new List<TSLaneInfo>();
        // Every ordered pair of distinct cities gets one lane, so n cities make n(n-1) lanes. The
        // lanes a to b and b to a lie on opposite sides, as each is offset right of its own
        // direction.
        foreach (string a in cities)
            foreach (string b in cities.Where(o => o != a))
            {
                Vector3[] corners = { World.Cities[a], World.Hub(a), World.Hub(b), World.Cities[b] };
                var points = new List<TSPoints>();
                for (int s = 0; s < 3; s++)
                {
                    // Cross(up, direction) is horizontal and to the right of travel; heading +z it
                    // is +x, scaled to 3.
                    Vector3 from = corners[s], to = corners[s + 1], right = Vector3.Cross(Vector3.up, to - from).normalized * 3;
                    // One step per 10 units, rounded up: a 25-long segment gets n 3 and points at
                    // 0, 1/3, 2/3 and all of the way.
                    int n = (int)Math.Ceiling((to - from).magnitude / 10);
                    // Later segments start at i 1 because their first point is the previous
                    // segment's last.
                    for (int i = s == 0 ? 0 : 1; i <= n; i++) points.Add(new TSPoints { point = Vector3.Lerp(from, to, (float)i / n) + right });
                }
                lanes.Add(new TSLaneInfo { points = points.ToArray() });
            }
        var spawner = Kit.Add<TSTrafficSpawner>("Truck/Camera/TrafficSpawner");
        // The manager and the spawner get the same lane array.
        spawner.lanes = Kit.Add<TSMainManager>("TSMainManager").lanes = lanes.ToArray();
        spawner.cars = Kit.Make("TrafficCarsContainer").transform;
        // Two trailer templates that every traffic truck shares.
        var containers = new[] { "TrafficBox", "TrafficTank" }.Select(TrafficTrailer).ToArray();
        Car("Car1", false, new Vector3(-106, 0, -1200), containers);
        Car("Car2", false, new Vector3(-106, 0, -1300), containers);
        Car("Truck1", true, new Vector3(-880, 0, -1200), containers);
        Car("Truck2", true, new Vector3(-880, 0, -1300), containers);
    }

    static Material Mat(string name) { return new Material(Shader.Find("Standard")) { name = name }; }

    static AudioClip Clip(string name) { return AudioClip.Create(name, 44100 * 4, 1, 44100, false); }

    static GameObject At(string path, Vector3 position, params Type[] components)
    {
        var go = Kit.Make(path, components);
        go.transform.position = position;
        return go;
    }

    static T Trigger<T>(string path, Vector3 position, Vector3 size) where T : Component
    {
        var box = At(path, position, typeof(BoxCollider), typeof(T)).GetComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box.GetComponent<T>();
    }

    // A ground piece on the Road layer: grass from afar, CheckSplat swaps in the detailed materials near the truck.
    static void Ground(string path, Vector3 position, Vector3 size, Material grass, Material road)
    {
        var g = At(path, position + Vector3.down * 0.5f, typeof(MeshRenderer), typeof(SplatChange), typeof(BoxCollider));
        g.layer = 10;
        g.GetComponent<BoxCollider>().size = size;
        g.GetComponent<MeshRenderer>().sharedMaterial = grass;
        g.GetComponent<SplatChange>().materials = new[] { road, grass };
    }

    static GameObject TrafficTrailer(string name)
    {
        // A bare GameObject handed to MakeAsset, then given chassis, two wheels, a shadow, and
        // lights that start off.
        var t = EngineHost.MakeAsset(new GameObject(name));
        Kit.Make(t, "Chassis", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Mat(name);
        Kit.Make(t, "Wheel/W1");
        Kit.Make(t, "Wheel/W2");
        Kit.Make(t, "Shadow", typeof(SwiftShadow));
        foreach (string p in new[] { "Signal/SignalLeft", "Signal/SignalRight", "Night" })
            Kit.Make(t, "Lights/" + p).SetActive(false);
        return t;
    }

    static void Car(string name, bool truck, Vector3 position, GameObject[] containers)
    {
        // Each traffic vehicle gets a body, a collider and the three traffic scripts at the given
        // world position, facing yaw 180.
        var car = At("TrafficCarsContainer/" + name, position, typeof(Rigidbody), typeof(BoxCollider), typeof(TSTrafficAI), typeof(TSNavigation), typeof(TSSimpleCar2));
        car.tag = "TrafficCar";
        car.transform.rotation = Quaternion.Euler(0, 180, 0);
        car.GetComponent<Rigidbody>().mass = truck ? 8000 : 1200;
        var box = car.GetComponent<BoxCollider>();
        box.size = truck ? new Vector3(2.5f, 3, 7) : new Vector3(2, 1.5f, 4.5f);
        // The box bottom sits 0.1 above the pivot: for a truck, height 3 gives centre y 1.6.
        box.center = new Vector3(0, box.size.y / 2 + 0.1f, 0);
        var sensor = Kit.Add<BoxCollider>(car, "Player Sensor");
        sensor.isTrigger = true;
        sensor.size = new Vector3(2.85f, 1.95f, 12);
        // Twelve long and centred 5.5 ahead, so the sensor spans from 0.5 behind the pivot to 11.5
        // ahead.
        sensor.center = new Vector3(0, 0.98f, 5.5f);
        Kit.Make(car, "Chassis", typeof(MeshRenderer)).GetComponent<MeshRenderer>().sharedMaterial = Mat(name);
        Kit.Make(car, "Shadow", typeof(SwiftShadow));
        Kit.Make(car, "Lights/Night");
        var s = car.GetComponent<TSSimpleCar2>();
        s.IsTruck = truck; s.containers = containers; s.carCanCrash = true; s.activeShadow = true;
        s.turnLeftLight = Kit.Make(car, "Lights/SignalLeft");
        s.turnRightLight = Kit.Make(car, "Lights/SignalRight");
        s.brakeLigths = Kit.Make(car, "Lights/Brake");
        s.frontWheels = new[] { "FL", "FR" }.Select(w => Kit.Make(car, "Wheels/" + w).transform).ToArray();
        s.rearWheels = new[] { "RL", "RR" }.Select(w => Kit.Make(car, "Wheels/" + w).transform).ToArray();
        s.CoM = Kit.Make(car, "CoM").transform;
        s.CoM.localPosition = new Vector3(0, 0.5f, 0);
        s.tColor = new[] { "Yellow", "Orange", "Red", "Green", "Blue" };
        s.colors = new[] { Color.red, Color.white, Color.green, Color.cyan, new Color(0.2f, 0.2f, 0.2f) };
        // Trucks get 60 torque and 2400000 brake torque, cars 40 and 360000; the other values are
        // shared.
        s.EngineTorque = truck ? 60 : 40; s.carGrip = 70; s.brakeTorque = truck ? 2400000 : 360000; s.turnSpeed = 1.5f;
        s.maxSpeedToTurn = 1; s.maxAcceleration = 6; s.minSpdForCrash = 4; s.timeStepFactor = 1;
    }
}
