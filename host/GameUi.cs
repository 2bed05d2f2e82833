// The Game scene's UI tree, the UI scripts' inspector data and the buttons' persistent listeners.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class GameUi
{
    /// <summary>
    /// The UI root set at the start of Build; every helper resolves its path under it, so none may
    /// run before that assignment.
    /// </summary>
    static GameObject ui;

    /// <summary>
    /// M, A and L pass ui as the root to Kit, so every path in this file is written relative to the
    /// UI object.
    /// </summary>
    static GameObject M(string path, params Type[] c) { return Kit.Make(ui, path, c); }
    static T A<T>(string path) where T : Component { return Kit.Add<T>(ui, path); }
    static Text L(string path, string text = "") { return Kit.Label(ui, path, text); }
    /// <summary>
    /// Adds each given call as a persistent onClick listener, in the order given; with no calls the
    /// button gets none here.
    /// </summary>
    static Button B(string path, params UnityAction[] calls)
    {
        var b = A<Button>(path);
        foreach (var call in calls) b.onClick.AddPersistentListener(call);
        return b;
    }
    /// <summary>
    /// The object is resolved now, while building, and captured; the returned listener only calls
    /// SetActive on that same object at each press.
    /// </summary>
    static UnityAction Set(string path, bool on) { var go = M(path); return () => go.SetActive(on); }
    /// <summary>
    /// Runs after the children of each path have been created, so a hidden object still has its
    /// full subtree in place.
    /// </summary>
    static void Off(params string[] paths) { foreach (string p in paths) M(p).SetActive(false); }

    // Init and DeliverArea play these to bring an element back to its laid-out place and size.
    static void Anim(params string[] paths)
    {
        // Each half-second clip records the element's localPosition at the moment Anim runs, which
        // is why Build calls it last, after every position is set.
        foreach (string p in paths) A<Animation>(p).clip = new AnimationClip { length = .5f, localPosition = M(p).transform.localPosition };
    }

    static TruckList.Truck[] Catalogue(params (string name, int level, int price, int hp)[] rows)
    {
        // Each row becomes a Truck with a Sprite named after it; the trailer rows pass 0 as
        // horsepower.
        return rows.Select(r => new TruckList.Truck { Name = r.name, Level = r.level, Price = r.price, Hp = r.hp, Image = new Sprite { name = r.name } }).ToArray();
    }

    public static void Build()
    {
        ui = Kit.Make("UI", typeof(RectTransform));
        // Layer 5 is Unity's built-in UI layer.
        ui.layer = 5;
        ui.transform.position = new Vector3(960, 540, 0);
        A<Image>("Transition").color = new Color(0, 0, 0, 1);
        L("FPS");
        A<UnityStandardAssets.Utility.FPSCounter>("FPS");

        // Dashboard: gauges, labels and buttons.
        var db = A<DashboardButtons>("DashBoard");
        // Both dashboard scripts sit on the DashBoard object; their fields are pointed at the
        // gauges and labels made below.
        var di = A<RCC_DashboardInputs>("DashBoard");
        var rescue = A<RescueTruck>("RescueMenu");
        di.FuelGuage = A<Image>("DashBoard/Fuel/Radial");
        A<Image>("DashBoard/TruckDamage/Radial");
        L("DashBoard/Fuel/Message/Image/Text");
        L("DashBoard/TruckDamage/Message/Image/Text");
        // Dashboard actions all go through db.OnClick with a key word, here "FuelRunOut".
        B("DashBoard/Fuel/FuelRunOut", () => db.OnClick("FuelRunOut"));
        B("DashBoard/TruckDamage/Wreck", () => db.OnClick("Wreck"));
        L("DashBoard/Nav/Text/KmLeft");
        L("DashBoard/InCam/KmLeft");
        di.KMHLabelInside = L("DashBoard/InCam/Speed", "0");
        di.GearLabelInside = L("DashBoard/InCam/Gear", "N");
        A<Image>("DashBoard/NavPercentage").fillAmount = 0;
        L("DashBoard/BottomBg/CurrentJob");
        L("DashBoard/BottomBg/CargoDamage", "Cargo damaged!");
        di.Hour = L("DashBoard/BottomBg/Hour", "12:00");
        di.SpeedType = L("DashBoard/RPM/SpeedType", "KMH");
        di.KMHLabel = L("DashBoard/RPM/Speed", "0");
        di.GearLabel = L("DashBoard/RPM/Gear", "N");
        di.RPMNeedle = M("DashBoard/RPM/Needle");
        di.KmhNeedle = M("DashBoard/RPM/KmhNeedle");
        B("DashBoard/Change Camera Button", () => db.OnClick("Camera"));
        L("DashBoard/Change Camera Button/Text", "3/3");
        B("DashBoard/Headlights Button", () => db.OnClick("Headlight"));
        db.Headlights = A<Image>("DashBoard/Headlights Button");
        // The tow button calls ShowUI on the RescueTruck script of the RescueMenu pop-up, which
        // was added a few lines above.
        B("DashBoard/Tow Button", rescue.ShowUI);
        db.leftIndicator = A<Image>("DashBoard/LeftIndicator");
        db.rightIndicator = A<Image>("DashBoard/RightIndicator");
        Off("DashBoard/Fuel/Message", "DashBoard/TruckDamage/Message", "DashBoard/Fuel/FuelRunOut", "DashBoard/TruckDamage/Wreck",
            "DashBoard/InCam", "DashBoard/NavPercentage", "DashBoard/BottomBg/CargoDamage");

        // Mobile driving controls: one panel per steering mode, each with its horn and signal buttons.
        var mb = A<RCC_MobileButtons>("Controls");
        mb.gasButton = A<RCC_UIController>("Controls/Gas");
        mb.brakeButton = A<RCC_UIController>("Controls/Brake");
        mb.airButton = A<RCC_UIController>("Controls/Air");
        M("Controls/Brake/Icon");
        M("Controls/Air/Icon");
        mb.leftButton = A<RCC_UIController>("Controls/Button/Left");
        mb.rightButton = A<RCC_UIController>("Controls/Button/Right");
        mb.steeringWheel = A<SteeringWheel>("Controls/SteeeringWheel/Steering Wheel");
        mb.steeringWheel.transform.localPosition = new Vector3(-650, -250, 0);
        // The fields are single references, so after the loop mb.hornButton and db's two indicator
        // images point at the copies in "Button", the last panel iterated.
        foreach (string panel in new[] { "SteeeringWheel", "Accelerometer", "Button" })
        {
            mb.hornButton = A<RCC_UIController>("Controls/" + panel + "/Horn");
            B("Controls/" + panel + "/SignalLeft", () => db.OnClick("LeftIndicator"));
            B("Controls/" + panel + "/SignalRight", () => db.OnClick("RightIndicator"));
            db.leftIndicatorButton = A<Image>("Controls/" + panel + "/SignalLeft");
            db.rightIndicatorButton = A<Image>("Controls/" + panel + "/SignalRight");
        }
        mb.ccButton = B("Controls/CC", () => db.OnClick("CC"));
        A<Image>("Controls/CC/CC");
        mb.gearButton = B("Controls/Gear", () => db.OnClick("Gear"));
        A<Image>("Controls/Gear/img");
        L("Controls/Gear/Text", "D");
        B("Controls/ManualGear/Up", () => db.OnClick("GearUp"));
        B("Controls/ManualGear/Down", () => db.OnClick("GearDown"));
        B("Controls/ConnectTrailer", () => db.OnClick("ConnectTrailer"));
        // 44100 samples at 44100 Hz in one channel make a one-second clip; the menu song below is
        // 120 seconds in stereo.
        mb.airBrakes = new[] { AudioClip.Create("AirBrake", 44100, 1, 44100, false) };
        // Of the three steering panels only "Button" stays active, the same panel the loop's last
        // pass wired into the fields.
        Off("Controls/SteeeringWheel", "Controls/Accelerometer", "Controls/ManualGear", "Controls/ConnectTrailer");

        B("StartEngine", () => db.OnClick("StartEngine"));
        B("Warn/Ok", Set("Warn", false));
        M("NavMask/Masked");
        var menu = A<MenuEnable>("Pause");
        menu.song = AudioClip.Create("MenuSong", 44100 * 120, 2, 44100, false);
        menu.MenuNav = Kit.Make("Assets/MenuNavigation");
        // The Pause button's one listener activates SettingsPanel, which Build switches off near
        // its end.
        B("Pause", Set("SettingsPanel", true));
        B("OtherButtons/More", () => db.OnClick("OtherButtons"));
        db.wiperButton = A<Image>("OtherButtons/Wiper");
        db.hazardButton = A<Image>("OtherButtons/Hazard");
        B("OtherButtons/Wiper", () => db.OnClick("Wiper"));
        B("OtherButtons/Hazard", () => db.OnClick("HazardLights"));
        B("OtherButtons/StartEngine", () => db.OnClick("StartStop"));
        Off("StartEngine", "Warn", "OtherButtons/Wiper", "OtherButtons/Hazard", "OtherButtons/StartEngine");

        // Pop-ups: job board prompt, store loading cover, service, road assistance, parking, delivery result.
        L("ShowJobList/Bg/Text", "Open the job list?");
        B("ShowJobList/Bg/Yes");
        B("ShowJobList/Bg/No", Set("ShowJobList", false));
        L("RepairGas/Bg/Text");
        B("RepairGas/Bg/Pay");
        L("RepairGas/Bg/Pay/Text");
        B("RepairGas/Bg/Watch");
        L("RepairGas/Bg/Watch/Text", "Watch Video");
        B("RepairGas/Bg/Close", Set("RepairGas", false));
        L("RescueMenu/Window/Text");
        B("RescueMenu/Window/Yes", () => rescue.Rescue(false));
        L("RescueMenu/Window/Yes/Text");
        B("RescueMenu/Window/Video", rescue.Video);
        L("RescueMenu/Window/Video/Text", "Watch Video");
        B("RescueMenu/Window/No", rescue.HideUI);
        B("Autopark/Bg/Button");
        L("Autopark/Bg/Button/Text", "Auto Park");
        // Not interactable, so the parking slider ignores player input and only displays a value.
        A<Slider>("Autopark/Bg/Slider").interactable = false;
        L("Autopark/Bg/Wrong", "Wrong direction!");
        var jf = A<JobFunctions>("JobDone");
        A<Image>("JobDone/Panel/Top/Logo/Ring");
        A<RawImage>("JobDone/Panel/Top/Logo/Mask/Logo");
        // Twelve text labels, from the top row's XP and level to the content totals.
        foreach (string t in new[] { "Top/XP", "Top/Lvl", "Top/Dist/Text", "Top/Time/Text", "Content/Reward", "Content/Park", "Content/Damage",
            "Content/Total", "Content/RewardXP", "Content/ParkXP", "Content/DamageXP", "Content/TotalXP" })
            L("JobDone/Panel/" + t);
        // Continue also brings time and sound back from the slow-motion TimeStop left (MenuEnable.Disabled).
        B("JobDone/Panel/Continue", jf.Continue, menu.Disabled);
        Off("ShowJobList", "LoadingMap", "RepairGas", "RescueMenu", "Autopark", "JobDone");

        // Pause menu: header tabs, settings, controls, garage, navigation (jobs) and the store.
        string sp = "SettingsPanel/";
        // OnSettingsEnable gets the four tab pages as fields.
        var se = A<OnSettingsEnable>("SettingsPanel");
        se.settings = M(sp + "Settings");
        se.controls = M(sp + "Controls");
        se.garage = M(sp + "Garage");
        se.nav = M(sp + "Navigation");
        var tabs = A<MenuChange>(sp + "Header");
        foreach (string tab in new[] { "Settings", "Controls", "Garage", "Navigation" })
            B(sp + "Header/" + tab, () => tabs.OnMenuChanged(tab));
        B(sp + "Header/RemoveAds", Set(sp + "Iap", true));
        B(sp + "Header/Resume", Set("SettingsPanel", false));
        B(sp + "Header/Quit", () => db.OnClick("Quit"));

        // Takes name/value pairs. For example, ("Low", "QualityLow") makes Settings/Graphics/Low
        // with Button "QualityLow" and a Toggle in the group's ToggleGroup, so only one option per
        // group is on; a value change calls that entry's OnClicked.
        void Radio(string group, params string[] pairs)
        {
            var tg = A<ToggleGroup>(sp + group);
            for (int i = 0; i < pairs.Length; i += 2)
            {
                string p = sp + group + "/" + pairs[i];
                var s = A<SettingMenuButtons>(p);
                s.Button = pairs[i + 1];
                var t = A<Toggle>(p);
                t.group = tg;
                t.onValueChanged.AddPersistentListener(s.OnClicked);
            }
        }
        Radio("Settings/Graphics", "Low", "QualityLow", "Medium", "QualityMedium", "High", "QualityHigh");
        Radio("Settings/Resolution", "50", "Res50", "75", "Res75", "100", "Res100");
        Radio("Settings/Shadows", "On", "ShadowOn", "Off", "ShadowOff");
        Radio("Settings/ImageEffects", "On", "ColorOn", "Off", "ColorOff");
        Radio("Settings/Bloom", "On", "BloomOn", "Off", "BloomOff");
        Radio("Controls/Controllers", "Button", "ControllerButton", "Tilt", "ControllerTilt", "Steering", "ControllerSteer");
        Radio("Controls/Gear", "Auto", "GearAutomatic", "Manual", "GearManual");
        // Time is a button that calls OnClicked on press; Sound and Sensitivity are sliders whose
        // value changes call OnClicked.
        foreach (var (p, name) in new[] { ("Settings/Sound/Slider", "Sound"), ("Controls/Sensitivity/Slider", "Sensitivity"), ("Settings/Time/Next", "Time") })
        {
            var s = A<SettingMenuButtons>(sp + p);
            s.Button = name;
            if (name == "Time") B(sp + p, s.OnClicked);
            else A<Slider>(sp + p).onValueChanged.AddPersistentListener(s.OnClicked);
        }

        // Garage: truck and trailer lists with their row templates, truck detail, purchase dialogs, customisation.
        string g = sp + "Garage/";
        var tl = A<TruckList>(g + "Garage");
        // Rows are name, unlock level, price and horsepower.
        tl.Trucks = Catalogue(("Renault", 1, 20000, 380), ("Daf", 2, 45000, 430), ("Iveco", 4, 60000, 460), ("Volvo", 6, 80000, 500),
            ("Ford", 8, 95000, 540), ("Mercedes", 10, 120000, 580), ("Scania", 12, 150000, 620));
        tl.Trailers = Catalogue(("CurtainSide", 1, 5000, 0), ("Container", 2, 8000, 0), ("FoodTank", 3, 10000, 0), ("CementTank", 4, 12000, 0),
            ("Refrigerated", 5, 15000, 0), ("Woods", 6, 18000, 0), ("FlatBed", 7, 20000, 0), ("CarTransporter", 8, 25000, 0),
            ("OpenTop", 9, 28000, 0), ("Gooseneck", 10, 32000, 0), ("Tipper", 11, 36000, 0), ("Overweight", 12, 45000, 0));
        // Builds a list row template: a button with an image, level and price labels, and the
        // extra labels given. Level, owned badge and the row itself start hidden, and the hidden
        // row is returned for TruckList to hold.
        GameObject Row(string p, params string[] texts)
        {
            B(p);
            A<Image>(p + "/Truck");
            L(p + "/Lvl/Text");
            L(p + "/Price/Value");
            foreach (string t in texts) L(p + "/" + t);
            Off(p + "/Lvl", p + "/Price/Owned", p);
            return M(p);
        }
        tl.sampleTruck = Row(g + "Garage/SampleTruck", "HP/Value", "Header/Driving");
        Off(g + "Garage/SampleTruck/Header/Driving");
        tl.sampleTrailer = Row(g + "Trailers/SampleTrailer", "Header/Text");
        M(g + "Garage/ScrollView/Viewport/Content");
        M(g + "Trailers/ScrollView/Viewport/Content");
        string d = g + "Garage/Detail/Panel/";
        A<Image>(d + "Image");
        foreach (string t in new[] { "Header/Balance", "Price/Value", "Price/Owned", "Lvl/Text", "Hp/Value" }) L(d + t);
        B(d + "BuyButton");
        B(d + "DriveButton");
        B(d + "Close", Set(g + "Garage/Detail", false));
        // Listeners run in the order given. Trucks hides the trailer list, then calls tl.SetList;
        // Trailers calls tl.Close, then shows the trailer list.
        B(g + "Tabs/Trucks", Set(g + "Trailers", false), tl.SetList);
        B(g + "Tabs/Trailers", tl.Close, Set(g + "Trailers", true));
        L(g + "Buy/Sure/Text");
        B(g + "Buy/Sure/Yes");
        B(g + "Buy/Sure/No", Set(g + "Buy", false));
        B(g + "Buy/NeedMoney/Ok", Set(g + "Buy", false));
        B(g + "Warn/Ok", Set(g + "Warn", false));
        Off(d + "Lvl", g + "Garage/Detail", g + "Trailers", g + "Buy", g + "Warn");

        string td = g + "TruckDetail/";
        var detail = A<TruckDetail>(g + "TruckDetail");
        B(g + "Customize", detail.SetTruck);
        foreach (var (slot, count, basePrice) in new[] { ("Top", 2, 2000), ("Middle", 3, 1000), ("Bottom", 3, 500) })
        {
            // Picks which TruckDetail method this slot's option buttons call with their option
            // number.
            UnityAction<int> pick = slot == "Top" ? detail.InstiateTop : slot == "Middle" ? detail.InstiateMiddle : detail.InstiateBottom;
            for (int i = 1; i <= count; i++)
            {
                // Declared inside the loop body so each closure captures its own value; i is a
                // single variable shared by all passes and would read count+1 in every listener.
                int item = i, price = basePrice + 1000 * i;
                string o = td + "Options/" + slot + "/" + i;
                B(o, () => pick(item));
                // Prints thousands, a dot and the remainder padded to three digits. Top option 1
                // costs 2000 + 1000 = 3000, shown "€ 3.000"; Bottom option 1 costs 1500, shown "€
                // 1.500".
                L(o + "/Price", "€ " + price / 1000 + "." + (price % 1000).ToString("000"));
                Off(o + "/Owned", o + "/Selected");
            }
            // slot comes from a foreach, so each Remove button passes its own slot name.
            B(td + "Options/" + slot + "/Remove", () => detail.RemoveSelection(slot));
            Off(td + "Options/" + slot + "/Remove");
        }
        foreach (string c in new[] { "Yellow", "Orange", "Red", "Green", "Grey", "Blue" })
        {
            // c is fresh in each pass, so each of the six colours gets a body button and a head
            // button passing its own name.
            B(td + "Colors/Body/" + c, () => detail.ChangeColor(c));
            B(td + "Colors/Head/" + c, () => detail.ChangeHeadColor(c));
        }
        B(td + "Apply", Set(td + "Sure", true));
        L(td + "Apply/Text");
        L(td + "Sure/Bg/Text");
        // Yes applies the changes first, then hides the confirmation.
        B(td + "Sure/Bg/Yes", detail.ApplyChanges, Set(td + "Sure", false));
        B(td + "Sure/Bg/No", Set(td + "Sure", false));
        B(td + "NoMoney/Ok", Set(td + "NoMoney", false));
        B(td + "Close", Set(g + "TruckDetail", false));
        Off(td + "Sure", td + "NoMoney", g + "TruckDetail");

        // Navigation: profile, current job, job board with its card template, company stats, the route map.
        string n = sp + "Navigation/";
        var jl = A<JobList>(sp + "Navigation");
        string card = n + "Jobs/SampleJob";
        B(card);
        A<Image>(card);
        A<Image>(card + "/Trailer");
        foreach (string t in new[] { "Header/Text", "Reward/Value", "Distance/Value", "Load/Value", "Rating", "Lvl/Text" }) L(card + "/" + t);
        M(card + "/IsOk/NotOk");
        // On the card template, NotOk stays active while Ok and the card itself are hidden;
        // JobList gets the hidden card as its sample.
        Off(card + "/IsOk/Ok", card);
        jl.sampleJob = M(card);
        M(n + "Jobs/ScrollView/Viewport/Content");
        L(n + "Jobs/Header/Block/Text", "3");
        L(n + "Jobs/GoToCity", "Drive into a city to see its jobs");
        A<Button>(n + "Jobs/GetJob/Button").interactable = false;
        // Back cancels the selection, hides the job board and shows the navigation panel again, in
        // that order.
        B(n + "Jobs/Back", jl.CancelSelection, Set(n + "Jobs", false), Set(n + "Panel", true));
        L(n + "Jobs/Warn/Sure/Text", "Do you want to take this job?");
        B(n + "Jobs/Warn/Sure/Yes");
        B(n + "Jobs/Warn/Sure/No", Set(n + "Jobs/Warn", false));
        L(n + "Jobs/Warn/NotOk/Text");
        B(n + "Jobs/Warn/NotOk/Ad", jl.WatchAd);
        L(n + "Jobs/Warn/NotOk/Ad/Text", "Watch An Ad");
        B(n + "Jobs/Warn/NotOk/Close", Set(n + "Jobs/Warn", false));
        B(n + "Jobs/JobFromAd/Yes", () => jl.GetJobFromAd(true));
        B(n + "Jobs/JobFromAd/No", Set(n + "Jobs/JobFromAd", false));
        // The job board itself is hidden last, after its inner parts.
        Off(n + "Jobs/Header/Block", n + "Jobs/GoToCity", n + "Jobs/Warn", n + "Jobs/JobFromAd", n + "Jobs");

        B(n + "Panel/NoJob/Button", jl.SetList);
        string cj = n + "Panel/CurrentJob/";
        var perc = A<Slider>(cj + "Perc");
        // Display-only progress bar running from 0 to 100.
        perc.maxValue = 100;
        perc.interactable = false;
        A<Image>(cj + "Trailer");
        foreach (string t in new[] { "Perc/Fill Area/Fill/Km", "Path", "Reward/Value", "Km/Value", "CargoDamage/Value", "KMP/Value", "Warn/Sure/Text" }) L(cj + t);
        B(cj + "Cancel", Set(cj + "Warn", true));
        B(cj + "Warn/Sure/Yes", jl.CancelJob, Set(cj + "Warn", false));
        B(cj + "Warn/Sure/No", Set(cj + "Warn", false));
        L(n + "Panel/Header/Name");
        L(n + "Panel/Profile/Panel/Balance");
        L(n + "Panel/Profile/Panel/Experience");
        A<Image>(n + "Panel/Profile/Panel/Logo/Ring");
        A<RawImage>(n + "Panel/Profile/Panel/Logo/Mask/Logo");
        B(n + "Panel/Profile/Stats", Set(n + "Panel", false), Set(n + "Company", true));
        A<CompanyStats>(n + "Company");
        foreach (string t in new[] { "Name", "Vals/TrucksVal", "Vals/TrailersVal", "Vals/JobsVal", "Vals/MoneyEarnedVal", "Vals/MoneySpentVal",
            "Vals/DistanceDrivenVal", "Xp", "Lvl" })
            L(n + "Company/Content/" + t);
        B(n + "Company/Back", Set(n + "Company", false), Set(n + "Panel", true));
        // The current job and the company page start hidden; NoJob and the profile stay visible on
        // the panel.
        Off(cj + "Warn", n + "Panel/CurrentJob", n + "Company");

        // OrbitMap moves NavCam, the transform resolved at Assets/MenuNavigation/NavCam. It keeps
        // distance 20 to 80, x 950 to 1130 and y -1130 to -1000, which is the area of GameWorld's
        // pin coordinates; all three speeds are 1.
        var map = A<OrbitMap>(n + "Nav/RawImage");
        A<RawImage>(n + "Nav/RawImage");
        map.NavCam = Kit.Make("Assets/MenuNavigation/NavCam").transform;
        map.MinD = 20; map.MaxD = 80;
        map.MinX = 950; map.MaxX = 1130; map.MinY = -1130; map.MaxY = -1000;
        map.horizontalSpeed = map.verticalSpeed = map.distanceSpeed = 1;

        // Store: one button per product id, with its price label, and the store's status panels.
        var shop = A<Purchaser>(sp + "Iap");
        string b = sp + "Iap/Bg/";
        // Each product button calls its own Purchaser method, and each product id is also used to
        // add that button's Price label.
        B(b + "remove_ads", shop.RemoveAds);
        B(b + "100_coins", shop.Coins100);
        B(b + "220_coins", shop.Coins220);
        B(b + "450_coins", shop.Coins450);
        foreach (string id in new[] { "remove_ads", "100_coins", "220_coins", "450_coins" }) L(b + id + "/Price");
        B(b + "remove_ads/Restore", shop.RestorePurchases);
        L(b + "remove_ads/hasReceipt", "Purchased");
        L(b + "LoadingStore", "Loading store...");
        L(b + "Contacting", "Contacting store...");
        L(b + "Error/Text");
        B(b + "Error/Close", Set(sp + "Iap", false));
        B(b + "Error/Try", () => shop.InitializePurchasing(true));
        B(b + "Error/CloseError", Set(b + "Error", false));
        L(b + "Message/Text", "Thank you for your purchase!");
        B(b + "Message/Ok", Set(b + "Message", false));
        B(b + "Close", Set(sp + "Iap", false));
        // Hides the store, three of the four pages and finally SettingsPanel. Navigation is not
        // listed, so it is the page left active inside the panel.
        Off(b + "remove_ads/Restore", b + "remove_ads/hasReceipt", b + "Contacting", b + "Error", b + "Message", sp + "Iap",
            sp + "Settings", sp + "Controls", sp + "Garage", "SettingsPanel");

        // Called last so each clip keeps the element's final layout position.
        Anim("Controls", "DashBoard/BottomBg", "DashBoard/Nav", "DashBoard/RPM", "DashBoard/Change Camera Button", "DashBoard/Headlights Button",
            "DashBoard/Tow Button", "DashBoard/Fuel", "DashBoard/TruckDamage", "DashBoard/NavPercentage", "NavMask/Masked", "Pause", "OtherButtons", "Autopark");
    }
}
