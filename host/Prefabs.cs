// The assets the scripts load with Resources.Load, built as prefabs: trucks, trailers, colours, upgrade parts,
// the route pieces, the park spot, the tutorial and the settings assets. Missing art is a blank placeholder.
using System;
using FluffyUnderware.Curvy;
using UnityEngine;
using UnityEngine.PostProcessing;

public static class Prefabs
{
    public static void Register()
    {
        foreach (string t in new[] { "Renault", "Daf", "Iveco", "Volvo", "Ford", "Mercedes", "Scania" })
            Truck(t, t != "Volvo" && t != "Mercedes");
        foreach (string t in new[] { "CurtainSide", "Container", "FoodTank", "CementTank", "Refrigerated", "Woods", "FlatBed", "CarTransporter", "OpenTop", "Gooseneck", "Tipper", "Overweight" })
            Trailer(t);
        foreach (string c in new[] { "Yellow", "Orange", "Red", "Green", "Blue" })
            EngineHost.RegisterResource("Truck/Colors/" + c, new Texture2D(2, 2) { name = c });
        foreach (var (slot, count) in new[] { ("Top", 2), ("Middle", 3), ("Bottom", 3) })
            for (int i = 1; i <= count; i++)
            {
                var part = Kit.Asset("Truck/Upgrade/" + slot + "/" + i, slot + i);
                Paint(part);
                if (slot == "Top") Paint(Kit.Make(part, "Light")).SetActive(false);
            }
        Navigation();
        var spot = Kit.Asset("ParkSpot", "ParkSpot");
        Box(spot, new Vector3(0, 2, 0), new Vector3(4, 4, 14), true).gameObject.AddComponent<ParkSpot>();
        var tutorial = Kit.Asset("Tutorial", "Tutorial");
        tutorial.layer = 5;
        tutorial.AddComponent<RectTransform>();
        Kit.Label(tutorial, "Start/Page1/Shadow/Welcome");
        EngineHost.RegisterResource("PostProfile", new PostProcessingProfile { name = "PostProfile" });
        EngineHost.RegisterResource("RCCAssets/RCC_Settings", new RCC_Settings { name = "RCC_Settings", controllerType = RCC_Settings.ControllerType.Mobile, fixedTimeStep = 0.02f });
        EngineHost.RegisterResource("Cubemap", new Cubemap { name = "Cubemap" });
    }

    // Tags: the root is "Player", Chassis/Body (solid, own tag "Player") meets SetCity/LoadMap/TunnelEnterExit,
    // PlayerTraffic (trigger, tag and name "PlayerTraffic", parent tagged "Player") meets OpenJobList, RepairAndGas,
    // Init's 7 m check and DeliverArea. Static (off until a job needs a trailer) holds ConnectPoint, whose trigger and
    // ConnectCollider script meet the trailer's "ConnectCollider". Everything is on layer PlayerBlock (8).
    static void Truck(string name, bool tiltedHead)
    {
        var t = Kit.Asset("Truck/" + name, name);
        t.tag = "Player";
        t.layer = 8;
        t.AddComponent<Rigidbody>();
        var rcc = t.AddComponent<RCC_CarControllerV3>();
        rcc.chassisVerticalLean = rcc.chassisHorizontalLean = 4;
        t.AddComponent<TruckDamage>();
        Kit.Make(t, "Chassis", typeof(RCC_Chassis));
        var head = Kit.Make(t, "Chassis/Head", typeof(Rigidbody), typeof(ConfigurableJoint));
        head.transform.localPosition = new Vector3(0, 1.85f, 1.7f);
        if (tiltedHead) head.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        foreach (string p in new[] { "Head", "Body", "Head/Interior/Interior", "Head/Interior/Wheel", "Head/Interior/Wiper/Rain", "Head/Interior/Wiper/Rain2", "Lights/HeadLight/Head", "Lights/Brake/Brake" })
            Paint(Kit.Make(t, "Chassis/" + p));
        foreach (string p in new[] { "Head/Upgrade/Top", "Upgrade/Middle", "Upgrade/Bottom" })
            Kit.Make(t, "Chassis/" + p);
        Kit.Make(t, "Chassis/Shadow", typeof(RCC_ShadowRotConst));
        Kit.Make(t, "Chassis/Lights/HeadLight/Projector", typeof(Projector));
        Kit.Make(t, "Chassis/Lights/HeadLight", typeof(Light), typeof(RCC_LightEmission)).GetComponent<RCC_LightEmission>().lightRenderer = t.transform.Find("Chassis/Lights/HeadLight/Head").GetComponent<MeshRenderer>();
        // The cab's mirror camera and driver (the menu's preview copies drop the Interior).
        Kit.Make(t, "Chassis/Head/Interior/Mirror", typeof(Camera), typeof(MirrorCamera), typeof(RCC_Mirror));
        var driver = t.AddComponent<RCC_CharacterController>();
        driver.animator = Kit.Add<Animator>(t, "Chassis/Head/Interior/Driver");
        driver.driverSteeringParameter = "Steer"; driver.driverReversingParameter = "Reversing";
        driver.driverDangerParameter = "Danger"; driver.driverShiftingGearParameter = "Shifting";
        foreach (string p in new[] { "Wiper1", "Wiper2" })
            Kit.Make(t, "Chassis/Head/Interior/Wiper/" + p, typeof(Animator), typeof(WiperAnim)).SetActive(false);
        foreach (string p in new[] { "Head/Interior/Wiper/Rain", "Head/Interior/Wiper/Rain2", "Lights/HeadLight", "Lights/Brake", "Lights/Reverse", "Lights/IndicatorLeft", "Lights/IndicatorRight" })
            Kit.Make(t, "Chassis/" + p).SetActive(false);
        Box(Kit.Make(t, "Chassis/Body"), new Vector3(0, 1.8f, 1), new Vector3(2.5f, 3, 5), false).tag = "Player";
        Box(Kit.Make(t, "PlayerTraffic"), new Vector3(0, 1.8f, 1), new Vector3(2.6f, 3, 5), true).tag = "PlayerTraffic";
        Kit.Make(t, "CameraPos").transform.localPosition = new Vector3(-0.5f, 2.7f, 2.3f);
        Kit.Make(t, "COM").transform.localPosition = new Vector3(0, 1, 0.5f);
        var hitch = Box(Kit.Make(t, "Static/ConnectPoint", typeof(ConnectCollider)), new Vector3(0, 1, 0), new Vector3(2, 1.4f, 2), true);
        hitch.transform.localPosition = new Vector3(0, 0, -1.6f);
        hitch.transform.parent.gameObject.SetActive(false);
        Wheels(t, "FL", "FR", "RL", "RR");
        foreach (string s in new[] { "Stick", "BrakeOff", "Blinker", "Reverse", "AirBrake", "Retarder", "Horn" })
        {
            var a = Kit.Add<AudioSource>(t, "Sounds/" + s);
            a.clip = AudioClip.Create(s, 44100, 1, 44100, false);
            a.gameObject.SetActive(s == "Stick" || s == "BrakeOff");
        }
        Kit.Make(t, "All Contact Particles");
        Kit.Make(t, "All Audio Sources");
    }

    // Tag "Trailer" on the root; the solid Chassis collider (parent tagged "Trailer", at the root's origin) is what
    // ParkSpot measures; Static/ConnectCollider is the hitch trigger, Static/ConnectPoint meets the truck's.
    static void Trailer(string name)
    {
        var t = Kit.Asset("Trailer/" + name, name);
        t.tag = "Trailer";
        t.layer = 8;
        t.AddComponent<Rigidbody>();
        t.AddComponent<ConfigurableJoint>();
        t.AddComponent<RCC_TruckTrailer>();
        Box(Kit.Make(t, "Chassis"), new Vector3(0, 2, -0.5f), new Vector3(2.6f, 3.4f, 11), false);
        Paint(Kit.Make(t, "Chassis/Body"));
        Paint(Kit.Make(t, "Chassis/Body/Load"));
        Kit.Make(t, "Chassis/Shadow");
        foreach (string p in new[] { "Brake", "Reverse", "IndicatorLeft", "IndicatorRight" })
            Kit.Make(t, "Chassis/Lights/" + p).SetActive(false);
        Kit.Make(t, "Static/ConnectPoint").transform.localPosition = new Vector3(0, 0, 5.5f);
        Box(Kit.Make(t, "Static/ConnectCollider"), new Vector3(0, 1, 5.5f), Vector3.one, true);
        Wheels(t, "LF", "LM", "LR", "RF", "RM", "RR");
    }

    // City/<City>Exit and City/<City>Enter run from the city centre to its hub (Init reverses "enter" pieces);
    // Roads/Road<From><To> runs hub to hub. Init places the clones under a path flipped by Euler(180,0,0) at y -2,
    // so a local (x, -5, -z) lies at world (x, 3, z): 3 above the road, which RescueTruck drops the truck by.
    static void Navigation()
    {
        var nav = Kit.Asset("Navigation", "Navigation");
        Kit.Make(nav, "Junction");
        foreach (Custom.Cities from in Enum.GetValues(typeof(Custom.Cities)))
        {
            string city = from.ToString();
            foreach (string end in new[] { "Exit", "Enter" })
                Spline(Kit.Make(nav, "City/" + city + end, typeof(CurvySpline)), World.Cities[city], World.Hub(city));
            foreach (Custom.Cities to in Enum.GetValues(typeof(Custom.Cities)))
            {
                if (to == from) continue;
                var road = Kit.Make(nav, "Roads/Road" + city + to, typeof(CurvySpline), typeof(NavigationPath));
                var path = road.GetComponent<NavigationPath>();
                path.IsArrowsStraight = true;
                path.NavigateTo = new[] { new NavigationPath.Navigate { From = from, To = new[] { to } } };
                Spline(road, World.Hub(city), World.Hub(to.ToString()));
            }
        }
    }

    static void Spline(GameObject piece, Vector3 a, Vector3 b)
    {
        for (int i = 0; i < 5; i++)
        {
            Vector3 p = Vector3.Lerp(a, b, i / 4f);
            Kit.Make(piece, "CP000" + i, typeof(CurvySplineSegment)).transform.localPosition = new Vector3(p.x, -5, -p.z);
        }
    }

    static void Wheels(GameObject t, params string[] wheels)
    {
        foreach (string w in wheels)
        {
            Kit.Make(t, "Wheel Models/" + w);
            Kit.Make(t, "Wheel Colliders/" + w, typeof(WheelCollider), typeof(RCC_WheelCollider));
        }
    }

    static GameObject Paint(GameObject go)
    {
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = go.transform.root.name + " " + go.name };
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        var b = go.AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }
}
