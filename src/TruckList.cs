/*
 * Builds the garage menu: a two-column grid of truck cards and a one-column list of trailer cards,
 * styled by the saved player level and ownership. It also handles buying trucks and trailers and
 * switching the driven truck. SetList builds both lists; truck cards open ShowDetail, which wires
 * Buy and Drive onto the shared detail panel's buttons, while unlocked unowned trailer cards call
 * BuyTrailer directly. Buy and BuyTrailer run twice: first they show a confirmation prompt, then
 * its Yes button calls them again with isSure true to charge the player. Drive swaps the live
 * vehicle for a prefab loaded from Resources, rebinds scene objects to it, and calls SetNavTruck
 * to rebuild a static model for the menu view.
 */
using UnityStandardAssets.Utility;
using UnityEngine;
using UnityEngine.UI;
using System;

public partial class TruckList : MonoBehaviour
{
    /// <summary>
    /// Trucks and Trailers share one record type. Name is used as the ownership key in Prefs, as
    /// the card's GameObject name and, for trucks, as the Resources path under "Truck/".
    /// GetTruckByName returns the first match, searching Trucks before Trailers.
    /// </summary>
    public Truck[] Trucks, Trailers;
    public GameObject sampleTruck, sampleTrailer;
    /// <summary>
    /// isListSet and lastLevel let SetList skip a rebuild; isNavTruckSet makes SetNavTruck do
    /// nothing until Drive clears it.
    /// </summary>
    bool isListSet, isNavTruckSet;
    int lastLevel;

    //--------------------------------Properties----------------------------
    [Serializable]
    public class Truck
    {
        public string Name;
        public Sprite Image;
        /// <summary>
        /// Player level needed to unlock the item; SetList and ShowDetail treat it as locked only
        /// when it is strictly greater than Prefs.Level.
        /// </summary>
        public int Level;
        /// <summary>
        /// Compared with Prefs.Money, where equal money is enough to buy: 500 money buys a 500 item
        /// and leaves 0.
        /// </summary>
        public int Price;
        public int Hp;

        public Truck() { }

    }
    //--------------------------------Functions-----------------------------


    //geçmiş highest levela göre truckları gösterir
    public void SetList()
    {
        // The panel is shown and scrolled to the top before the early return, so reopening it
        // resets the view even when the old cards are kept.
        gameObject.SetActive(true);

        transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        int level = Prefs.Level;

        // Purchases and truck switches edit existing cards in place, so only a change of level
        // forces a rebuild.
        if (isListSet && lastLevel == level)
            return;

        lastLevel = level;

        // Unity destroys these at the end of the frame, so old and new cards sit together under
        // Content for the rest of this call.
        foreach (Transform child in transform.Find("ScrollView/Viewport/Content"))
            Destroy(child.gameObject);

        // rowY is the y offset of the current row and column is 1 or 2. Trucks go two per
        // row, at x 50 and x 520, and rows step down by 210.
        int rowY = -200;
        int column = 1;

        foreach (Truck t in Trucks)
        {
            var truckObj = Instantiate(sampleTruck, transform.Find("ScrollView/Viewport/Content"));
            truckObj.SetActive(true);

            // Only the current truck's card shows the Driving badge; Drive moves it to another
            // card later.
            if (Prefs.CurrentTruck == t.Name)
                truckObj.transform.Find("Header/Driving").gameObject.SetActive(true);

            // An odd column is the left one. With three trucks the positions are (50,-200),
            // (520,-200) and (50,-410).
            truckObj.GetComponent<RectTransform>().anchoredPosition = new Vector2((column % 2 != 0 ? 50 : 520), rowY);
            truckObj.transform.Find("Truck").GetComponent<Image>().sprite = t.Image;

            // Unowned cards show their price, plus a Lvl badge and an image faded to alpha 150
            // when still locked. Owned cards replace the price with the Owned mark. Locked trucks
            // still open the detail panel, which hides the buttons for them.
            if (!Prefs.GetTruckBought(t.Name))
            {
                if (t.Level > level)
                {
                    truckObj.transform.Find("Lvl").gameObject.SetActive(true);
                    truckObj.transform.Find("Lvl/Text").GetComponent<Text>().text = "Lvl " + t.Level;
                    truckObj.transform.Find("Truck").GetComponent<Image>().color = new Color32(255, 255, 255, 150);
                }

                truckObj.transform.Find("Price/Value").GetComponent<Text>().text = t.Price.MoneyStr();
            }
            else
            {
                truckObj.transform.Find("Price/Owned").gameObject.SetActive(true);
                truckObj.transform.Find("Price/Value").gameObject.SetActive(false);
            }

            truckObj.transform.Find("HP/Value").GetComponent<Text>().text = t.Hp + " HP";
            // Buy and Drive find this card by the path "Content/<Name>", so it must carry the
            // truck's name.
            truckObj.name = t.Name;
            truckObj.GetComponent<Button>().onClick.RemoveAllListeners();
            // Since C# 5 each foreach pass has its own t, so every card's lambda opens its own
            // truck.
            truckObj.GetComponent<Button>().onClick.AddListener(() => ShowDetail(t.Name));

            column++;

            // After the second column the next truck starts a new row on the left.
            if (column == 3)
            {
                column = 1;

                rowY += -210;
            }
        }

        // Content height is rows × 210 + 40, where rows rounds up. For example, 5 trucks give
        // ceil(2.5) = 3 rows, which is 670.
        transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, (float)Math.Ceiling(Trucks.Length / 2.0) * 210f + 40);

        // The trailer list sits in the sibling object "Trailers" under the same parent and is
        // rebuilt in the same pass.
        GameObject trailerContainer = transform.parent.Find("Trailers").gameObject;

        foreach (Transform child in trailerContainer.transform.Find("ScrollView/Viewport/Content"))
            Destroy(child.gameObject);

        // Trailers use one column at x 25, starting at -140 and stepping down 150. Three trailers
        // land at -140, -290 and -440.
        rowY = -140;

        foreach (Truck t in Trailers)
        {
            GameObject obj = Instantiate(sampleTrailer, trailerContainer.transform.Find("ScrollView/Viewport/Content"));
            obj.SetActive(true);

            obj.name = t.Name;
            obj.GetComponent<RectTransform>().anchoredPosition = new Vector2(25f, rowY);
            obj.transform.Find("Header/Text").GetComponent<Text>().text = t.Name;
            obj.transform.Find("Truck").GetComponent<Image>().sprite = t.Image;

            // Listeners are cleared first, and only unlocked, unowned trailers get BuyTrailer.
            // Locked or owned trailer cards do nothing when clicked.
            obj.GetComponent<Button>().onClick.RemoveAllListeners();

            if (!Prefs.GetTruckBought(t.Name))
            {
                if (t.Level > level)
                {
                    obj.transform.Find("Lvl").gameObject.SetActive(true);
                    obj.transform.Find("Lvl/Text").GetComponent<Text>().text = "Lvl " + t.Level;
                    obj.transform.Find("Truck").GetComponent<Image>().color = new Color32(255, 255, 255, 120);
                }
                else
                {
                    obj.GetComponent<Button>().onClick.AddListener(() => BuyTrailer(t.Name));
                }

                obj.transform.Find("Price/Value").GetComponent<Text>().text = t.Price.MoneyStr();
            }
            else
            {
                obj.transform.Find("Price/Owned").gameObject.SetActive(true);
                obj.transform.Find("Price/Value").gameObject.SetActive(false);
            }

            column++;

            rowY += -150;
        }

        // Content height is count × 150 + 20, so 4 trailers give 620.
        trailerContainer.transform.Find("ScrollView/Viewport/Content").GetComponent<RectTransform>().sizeDelta = new Vector2(0, Trailers.Length * 150f + 20f);

        // Set only once both lists are built, so the next call can skip the work while the level
        // is unchanged.
        isListSet = true;
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    //kaminon detayını göster
    public void ShowDetail(string Name)
    {
        // The detail panel is shared by all trucks and keeps its last state, so each toggle below
        // is set in both directions.
        transform.Find("Detail").gameObject.SetActive(true);

        //t = truck
        Truck t = GetTruckByName(Name);

        // Ownership picks which of Balance, price and Owned are shown, and later which of Buy or
        // Drive is visible.
        bool isOwned = Prefs.GetTruckBought(t.Name);

        transform.Find("Detail/Panel/Image").GetComponent<Image>().sprite = t.Image;

        if (!isOwned)
        {
            transform.Find("Detail/Panel/Header/Balance").gameObject.SetActive(true);
            transform.Find("Detail/Panel/Header/Balance").GetComponent<Text>().text = "Balance: " + Prefs.Money.MoneyStr();
            transform.Find("Detail/Panel/Price/Value").GetComponent<Text>().text = t.Price.MoneyStr();
            transform.Find("Detail/Panel/Price/Value").gameObject.SetActive(true);
            transform.Find("Detail/Panel/Price/Owned").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Detail/Panel/Header/Balance").gameObject.SetActive(false);
            transform.Find("Detail/Panel/Price/Value").gameObject.SetActive(false);
            transform.Find("Detail/Panel/Price/Owned").gameObject.SetActive(true);
        }

        // The Lvl badge is hidden here and shown again below only for a locked truck.
        transform.Find("Detail/Panel").transform.Find("Lvl").gameObject.SetActive(false);
        transform.Find("Detail/Panel/Hp/Value").GetComponent<Text>().text = t.Hp.ToString();
        // Listeners from the truck shown before are removed, so the buttons act only on this
        // truck.
        transform.Find("Detail/Panel/BuyButton").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().onClick.RemoveAllListeners();

        // A locked truck gets neither button. Otherwise exactly one shows: Buy when unowned, Drive
        // when owned.
        if (Prefs.Level < t.Level)
        {
            transform.Find("Detail/Panel/Lvl").gameObject.SetActive(true);
            transform.Find("Detail/Panel/Lvl/Text").GetComponent<Text>().text = "Lvl " + t.Level;
            transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
            transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Detail/Panel/BuyButton").GetComponent<Button>().onClick.AddListener(() => Buy(t.Name));
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().onClick.AddListener(() => Drive(t.Name));


            transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(!isOwned);
            transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(isOwned);
        }
        // Drive is disabled for the truck already being driven. It must be re-enabled otherwise,
        // because an earlier truck may have left it disabled.
        if (Prefs.CurrentTruck == Name)
        {
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = false;
        }
        else
        {
            transform.Find("Detail/Panel/DriveButton").GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// The first call, with isSure false, shows the Sure prompt, and its Yes button calls back with
    /// isSure true. The money check repeats on that second call. When money is short, only
    /// NeedMoney is shown.
    /// </summary>
    public void Buy(string Name, bool isSure = false)
    {
        Truck t = GetTruckByName(Name);
        float money = Prefs.Money;

        transform.parent.Find("Buy").gameObject.SetActive(true);

        if (money >= t.Price)
        {
            if (!isSure)
            {
                transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(false);
                transform.parent.Find("Buy/Sure").gameObject.SetActive(true);
                transform.parent.Find("Buy/Sure/Text").GetComponent<Text>().text = "Do you want to buy this truck for " + t.Price.MoneyStr() + " ?";
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => Buy(t.Name, true));
            }
            else
            {
                // This guard makes a repeated confirmed call for an owned truck charge nothing.
                if (!Prefs.GetTruckBought(t.Name))
                {
                    // The balance is written from the value read at the start; MoneySpent keeps a
                    // running total of every purchase.
                    Prefs.Money = money - t.Price;
                    Prefs.MoneySpent += t.Price;
                    Prefs.SetTruckBought(t.Name);

                    // The UI is patched in place rather than rebuilt. The prompt closes, the
                    // detail panel switches to Drive, the card shows Owned and the balance in the
                    // navigation profile is refreshed.
                    transform.parent.Find("Buy").gameObject.SetActive(false);
                    transform.Find("Detail/Panel/BuyButton").gameObject.SetActive(false);
                    transform.Find("Detail/Panel/DriveButton").gameObject.SetActive(true);
                    transform.Find("ScrollView/Viewport/Content/" + Name + "/Price/Value").gameObject.SetActive(false);
                    transform.Find("ScrollView/Viewport/Content/" + Name + "/Price/Owned").gameObject.SetActive(true);
                    transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = Prefs.Money.MoneyStr();

                    // The flag becomes 1 only after a successful report, so until then every
                    // purchase by a signed-in user checks again whether all Trucks are owned. The
                    // achievement id depends on whether the game runs on Android.
                    if (PlayerPrefs.GetInt("trnasdbaoogn2sd", 0) == 0 && Social.localUser.authenticated)
                    {
                        bool allBought = true;

                        foreach (Truck truck in Trucks)
                        {
                            if (!Prefs.GetTruckBought(truck.Name))
                            {
                                allBought = false;
                                break;
                            }
                        }

                        bool isAndroid = Application.platform == RuntimePlatform.Android;

                        if (allBought)
                        {
                            string achievementId = isAndroid ? "ACHIEVEMENT_ID_ALL_TRUCKS" : "truckstacker";

                            Social.ReportProgress(achievementId, 100.0, success =>
                            {
                                if (success)
                                    PlayerPrefs.SetInt("trnasdbaoogn2sd", 1);
                            });
                        }
                    }
                }
            }
        }
        else
        {
            transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(true);
            transform.parent.Find("Buy/Sure").gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Same two-step flow as Buy, but for trailers. There is no detail panel: the card itself is
    /// updated, its click listener is removed so an owned trailer stops offering a purchase, and
    /// the achievement check covers Trailers under its own flag key.
    /// </summary>
    public void BuyTrailer(string Name, bool isSure = false)
    {
        Truck t = GetTruckByName(Name);
        float money = Prefs.Money;

        transform.parent.Find("Buy").gameObject.SetActive(true);

        if (money >= t.Price)
        {
            if (!isSure)
            {
                transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(false);
                transform.parent.Find("Buy/Sure").gameObject.SetActive(true);
                transform.parent.Find("Buy/Sure/Text").GetComponent<Text>().text = "Do you want to buy this trailer for " + t.Price.MoneyStr() + " ?";
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                transform.parent.Find("Buy/Sure/Yes").GetComponent<Button>().onClick.AddListener(() => BuyTrailer(t.Name, true));
            }
            else
            {
                if (!Prefs.GetTruckBought(t.Name))
                {
                    Prefs.Money = money - t.Price;
                    Prefs.MoneySpent += t.Price;
                    Prefs.SetTruckBought(t.Name);

                    transform.parent.Find("Buy").gameObject.SetActive(false);
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name).GetComponent<Button>().onClick.RemoveAllListeners();
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name + "/Price/Value").gameObject.SetActive(false);
                    transform.parent.Find("Trailers/ScrollView/Viewport/Content/" + Name + "/Price/Owned").gameObject.SetActive(true);
                    transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = Prefs.Money.MoneyStr();

                    if (PlayerPrefs.GetInt("tra3xnasdbaoogn2sd", 0) == 0 && Social.localUser.authenticated)
                    {
                        bool allBought = true;

                        foreach (Truck trailer in Trailers)
                        {
                            if (!Prefs.GetTruckBought(trailer.Name))
                            {
                                allBought = false;
                                break;
                            }
                        }

                        bool isAndroid = Application.platform == RuntimePlatform.Android;

                        if (allBought)
                        {
                            string achievementId = isAndroid ? "ACHIEVEMENT_ID_ALL_TRAILERS" : "trailerstacker";

                            Social.ReportProgress(achievementId, 100.0, success =>
                            {
                                if (success)
                                    PlayerPrefs.SetInt("tra3xnasdbaoogn2sd", 1);
                            });
                        }
                    }
                }
            }
        }
        else
        {
            transform.parent.Find("Buy/NeedMoney").gameObject.SetActive(true);
            transform.parent.Find("Buy/Sure").gameObject.SetActive(false);
        }
    }

    private void Drive(string Name)
    {
        // Choosing the truck already being driven does nothing. When Prefs.IsTrailerContacted is
        // set, only the Warn panel is shown and nothing is switched.
        if (Prefs.CurrentTruck != Name)
        {
            if (!Prefs.IsTrailerContacted)
            {
                transform.Find("ScrollView/Viewport/Content/" + Prefs.CurrentTruck + "/Header/Driving").gameObject.SetActive(false);
                transform.Find("ScrollView/Viewport/Content/" + Name + "/Header/Driving").gameObject.SetActive(true);

                // The fuel gauge is saved before the old truck goes away.
                Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;
                Prefs.CurrentTruck = Name;

                // The traffic spawner is moved under "Truck" first, because destroying the old
                // vehicle would also destroy its children.
                if (FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner"))
                    FindObjectOfType<RCC_CarControllerV3>().transform.Find("TrafficSpawner").parent = GameObject.Find("Truck").transform;

                Transform oldTrans = FindObjectOfType<RCC_CarControllerV3>().transform;

                Destroy(FindObjectOfType<RCC_CarControllerV3>().gameObject);
                // Destroy only takes effect at the end of the frame. Deactivating the old truck
                // hides it at once, and FindObjectOfType skips inactive objects by default.
                oldTrans.gameObject.SetActive(false);

                // The new truck is loaded from "Truck/<Name>", parented under "Truck" and placed
                // at the old truck's position and rotation.
                GameObject t = (GameObject)Instantiate(Resources.Load("Truck/" + Name), GameObject.Find("Truck").transform);
                t.name = Name;
                t.transform.position = oldTrans.position;
                t.transform.rotation = oldTrans.rotation;
                // When Prefs.Job.JobID is nonzero, the "Static" child is enabled, and the object
                // tagged Trailer and each of its wheel colliders are pointed at the new
                // controller, since they still refer to the destroyed one.
                if (Prefs.Job.JobID != 0)
                {
                    t.transform.Find("Static").gameObject.SetActive(true);
                    GameObject.FindWithTag("Trailer").GetComponent<RCC_TruckTrailer>().carController = t.GetComponent<RCC_CarControllerV3>();

                    foreach (Transform wheel in GameObject.FindWithTag("Trailer").transform.Find("Wheel Colliders").transform)
                        wheel.GetComponent<RCC_WheelCollider>().SetCarController();
                }

                // The arrow, the traffic spawner and the traffic cars are each rebound only if
                // they exist in the scene.
                if (GameObject.Find("Truck/Arrow"))
                    GameObject.Find("Truck/Arrow").GetComponent<FollowTarget>().target = t.transform.Find("Chassis/Head").transform;

                if (GameObject.Find("Truck/TrafficSpawner"))
                    GameObject.Find("Truck/TrafficSpawner").transform.parent = t.transform;

                if (GameObject.Find("TrafficCarsContainer"))
                    foreach (Transform car in GameObject.Find("TrafficCarsContainer").transform)
                        car.GetComponent<TSSimpleCar2>().UpdateTS();

                GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = Prefs.TruckDamage;

                // Specular highlights follow the quality setting. Changes to sharedMaterial affect
                // the material asset, so every renderer using it changes too.
                if (Prefs.Quality == "Low")
                {
                    t.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
                    t.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
                    t.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0f);
                    t.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0f);
                }
                else
                {
                    t.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
                    t.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
                    t.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1f);
                    t.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1f);
                }

                // Camera, controls, dashboard, navigation camera and wipers are rebound only after
                // the new truck is in place.
                GameObject.FindWithTag("MainCamera").GetComponent<VehicleCameraController>().SetCamera();
                GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetTruck();
                FindObjectOfType<RCC_MobileButtons>().SetController();
                FindObjectOfType<DashboardButtons>().SetButtons();

                FindObjectOfType<RCC_DashboardInputs>().SetLabels();
                FindObjectOfType<NavigationCamera>().target = t.transform;
                FindObjectOfType<WeatherTs>().SetWipers();

                t.GetComponent<RCC_CarControllerV3>().engineRunning = true;
                t.GetComponent<RCC_CarControllerV3>().fuelInput = 1;

                transform.Find("Detail").gameObject.SetActive(false);

                // The gear mode follows Prefs.Gear: "Auto" gives automatic gears and any other
                // value gives manual.
                if (Prefs.Gear == "Auto")
                    t.GetComponent<RCC_CarControllerV3>().automaticGear = true;
                else
                    t.GetComponent<RCC_CarControllerV3>().automaticGear = false;

                // The flag is cleared so SetNavTruck rebuilds the menu model instead of returning
                // early.
                isNavTruckSet = false;
                SetNavTruck(Name);

                // Asks Unity to release loaded assets that nothing references any more.
                Resources.UnloadUnusedAssets();

            }
            else
            {
                transform.parent.Find("Warn").gameObject.SetActive(true);
            }
        }
    }

    public void SetNavTruck(string truckName)
    {
        // SetList does not call this; it runs once through its own path, and after that only when
        // Drive clears the flag.
        if (isNavTruckSet)
            return;

        GameObject truckPrefab = Resources.Load("Truck/" + truckName) as GameObject;
        GameObject Chassis = truckPrefab.transform.Find("Chassis").gameObject;

        // Every model under the menu's Tractor node is removed except the child named "Shadow".
        foreach (Transform child in GameObject.Find("Assets/MenuNavigation/Tractor").transform)
            if (child.name != "Shadow")
                Destroy(child.gameObject);

        // The empty holder sets the model's scale (7), offset (0, 0, 3.94) and a 90° turn on X.
        // Chassis and wheel models are copied into it straight from the prefab asset.
        GameObject clone = new GameObject();
        clone.name = truckName;
        clone.transform.parent = GameObject.Find("Assets/MenuNavigation/Tractor").transform;
        clone.transform.localScale = new Vector3(7, 7, 7);
        clone.transform.localPosition = new Vector3(0, 0, 3.94f);
        clone.transform.localRotation = Quaternion.Euler(90, 0, 0);

        Instantiate(truckPrefab.transform.Find("Chassis"), clone.transform);
        Instantiate(truckPrefab.transform.Find("Wheel Models"), clone.transform);

        // Instantiate names the copy "Chassis(Clone)", which is why these paths use it. Physics
        // parts, colliders, interior, lights and shadow are removed so the copy is only a display
        // model.
        Destroy(clone.transform.Find("Chassis(Clone)").GetComponent<RCC_Chassis>());
        Destroy(clone.transform.Find("Chassis(Clone)/Head").GetComponent<ConfigurableJoint>());
        Destroy(clone.transform.Find("Chassis(Clone)/Head").GetComponent<Rigidbody>());
        Destroy(clone.transform.Find("Chassis(Clone)/Head/Interior").gameObject);
        foreach (BoxCollider box in clone.transform.Find("Chassis(Clone)/Body").GetComponents<BoxCollider>())
            Destroy(box);
        Destroy(clone.transform.Find("Chassis(Clone)/Lights").gameObject);
        Destroy(clone.transform.Find("Chassis(Clone)/Shadow").gameObject);

        clone.layer = LayerMask.NameToLayer("UI");

        // The true argument includes inactive children, so every part of the model goes on the UI
        // layer.
        foreach (Transform trans in clone.GetComponentsInChildren<Transform>(true))
            trans.gameObject.layer = LayerMask.NameToLayer("UI");

        isNavTruckSet = true;
    }

    //////////////////////////HELPER

    private Truck GetTruckByName(string Name)
    {
        // Trucks are searched before Trailers, and null is returned when the name is in neither.
        foreach (Truck t in Trucks)
            if (t.Name == Name)
                return t;

        foreach (Truck t in Trailers)
            if (t.Name == Name)
                return t;

        return null;
    }
}
