/*
 * Runs the truck customization screen. SetTruck builds a still display copy of the current truck,
 * and the color and item handlers change that copy while keeping a running charge in total. Slot
 * prices (TopPrice, MiddlePrice, BottomPrice) and two 500 color charges are added and removed so
 * each part counts at most once. selectedTop, selectedMiddle and selectedBottom hold chosen item
 * numbers, with 0 meaning none. ApplyChanges writes these and the chosen colors to Prefs only if
 * money covers total. Option buttons are children of Options/Top, Options/Middle and
 * Options/Bottom, named by item number apart from Remove and Close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class TruckDetail : MonoBehaviour
{
    /// <summary>
    /// Reflection intensity captured in SetTruck and restored in OnDisable.
    /// </summary>
    float refIntencity;
    /// <summary>
    /// Truck the display model was built from; it is compared with Prefs.CurrentTruck so the model
    /// is rebuilt only when the truck changes.
    /// </summary>
    string truckName;
    GameObject truck;
    /// <summary>
    /// Chosen colors waiting for ApplyChanges; an empty string means the saved color is kept.
    /// </summary>
    string selectedBottomColor, selectedHeadColor;
    int selectedTop, selectedMiddle, selectedBottom;
    /// <summary>
    /// Whether the 500 charge for the body or head color is currently counted in total.
    /// </summary>
    bool bottomPriceAdded, topPriceAdded;
    /// <summary>
    /// Price of the unowned item chosen in each slot (0 when none or owned), and the sum of all
    /// pending charges that SetPrice displays.
    /// </summary>
    float TopPrice, MiddlePrice, BottomPrice, total;

    public void SetTruck()
    {
        GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.SetActive(true);
        refIntencity = RenderSettings.reflectionIntensity;
        // The display is lit at full reflection intensity while open; the previous scene value is
        // kept in refIntencity.
        RenderSettings.reflectionIntensity = 1f;
        // When the same truck is reopened, the existing model, selections and total are kept, and
        // only the owned labels and color panel below are refreshed.
        if (truckName != Prefs.CurrentTruck)
        {
            foreach (Transform child in GameObject.Find("Assets/TruckDetail").transform)
            {
                // Instantiated objects carry "Clone" in their name, so this removes only the
                // previously built display model and leaves fixed children such as the camera.
                if (child.name.Contains("Clone"))
                {
                    Destroy(child.gameObject);
                }
            }
            GameObject truckPref = Resources.Load<GameObject>("Truck/" + Prefs.CurrentTruck);
            truckName = Prefs.CurrentTruck;
            truck = Instantiate(truckPref, GameObject.Find("Assets/TruckDetail").transform);
            // The copy is stripped of its driving, damage, physics, audio, particle, interior and
            // camera parts so it stays a still model.
            truck.GetComponent<Rigidbody>().isKinematic = true;
            Destroy(truck.transform.Find("Wheel Colliders").gameObject);
            Destroy(truck.GetComponent<RCC_CarControllerV3>());
            Destroy(truck.GetComponent<TruckDamage>());
            Destroy(truck.GetComponent<Rigidbody>());
            Destroy(truck.transform.Find("PlayerTraffic").gameObject);
            Destroy(truck.transform.Find("Chassis/Head").Find("Interior").gameObject);
            Destroy(truck.transform.Find("Chassis").GetComponent<RCC_Chassis>());
            Destroy(truck.transform.Find("Chassis/Head").GetComponent<ConfigurableJoint>());
            Destroy(truck.transform.Find("Chassis/Head").GetComponent<Rigidbody>());
            Destroy(truck.transform.Find("Chassis/Shadow").gameObject);
            Destroy(truck.transform.Find("Sounds").gameObject);
            Destroy(truck.transform.Find("All Contact Particles").gameObject);
            Destroy(truck.transform.Find("All Audio Sources").gameObject);
            Destroy(truck.transform.Find("CameraPos").gameObject);
            Destroy(truck.transform.Find("Static").gameObject);
            Destroy(truck.transform.Find("COM").gameObject);
            truck.tag = "Untagged";
            int upgradeLayer = LayerMask.NameToLayer("Upgrade");
            // Every descendant, including inactive ones, is moved to the Upgrade layer and
            // untagged, so no tag check matches the display copy.
            foreach (Transform t in truck.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = upgradeLayer;
                t.tag = "Untagged";
            }

            // The orbit camera under TruckDetail is pointed at the new model.
            GameObject.Find("Assets/TruckDetail/Camera").GetComponent<MouseOrbit>().target = truck.transform;
            // The saved body color is shown through the detail albedo texture from Truck/Colors;
            // Grey clears the texture instead of loading one.
            if (Prefs.TruckBottomColor != "Grey")
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckBottomColor) as Texture);
            }
            else
            {
                truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }

            if (Prefs.TruckTopColor != "Grey")
            {
                truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + Prefs.TruckTopColor) as Texture);
            }
            else
            {
                truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
            }

            // Pending choices start empty for a new truck; the saved items placed below set the
            // selections back to their saved numbers through InstiateItem.
            selectedBottomColor = string.Empty;
            selectedHeadColor = string.Empty;
            selectedTop = selectedMiddle = selectedBottom = 0;

            foreach (Transform child in transform.Find("Options/Top"))
            {
                if (child.name != "Remove" && child.name != "Close")
                {
                    child.Find("Selected").gameObject.SetActive(false);
                }
            }
            foreach (Transform child in transform.Find("Options/Middle"))
            {
                if (child.name != "Remove" && child.name != "Close")
                {
                    child.Find("Selected").gameObject.SetActive(false);
                }
            }
            foreach (Transform child in transform.Find("Options/Bottom"))
            {
                if (child.name != "Remove" && child.name != "Close")
                {
                    child.Find("Selected").gameObject.SetActive(false);
                }
            }
            // Saved items are placed without a charge, because the slot prices are reset to 0
            // afterwards, so keeping an existing item costs nothing.
            if (Prefs.TruckMiddleItem != 0)
            {
                InstiateItem(Prefs.TruckMiddleItem, "Middle");
            }
            if (Prefs.TruckBottomItem != 0)
            {
                InstiateItem(Prefs.TruckBottomItem, "Bottom");
            }
            if (Prefs.TruckTopItem != 0)
            {
                InstiateItem(Prefs.TruckTopItem, "Top");
            }

            bottomPriceAdded = false;
            topPriceAdded = false;

            TopPrice = 0f;
            MiddlePrice = 0f;
            BottomPrice = 0f;

            total = 0;
            SetPrice();
        }

        // Runs on every open: each option shows its Price label when not yet bought for this truck
        // and its Owned label when it is; option names must parse as integers.
        string[] slots = new string[] { "Middle", "Bottom", "Top" };
        foreach (string s in slots)
        {
            foreach (Transform child in transform.Find("Options/" + s))
            {
                if (child.name != "Remove" && child.name != "Close")
                {
                    bool bought = false;
                    if (s == "Top")
                    {
                        bought = Prefs.GetBoughtTopItem(truckName, int.Parse(child.name));
                    }
                    else if (s == "Middle")
                    {
                        bought = Prefs.GetBoughtMiddleItem(truckName, int.Parse(child.name));
                    }
                    else
                    {
                        bought = Prefs.GetBoughtBottomItem(truckName, int.Parse(child.name));
                    }
                    child.Find("Price").gameObject.SetActive(!bought);
                    child.Find("Owned").gameObject.SetActive(bought);
                }
            }
        }

        // The Colors panel is hidden for the Renault truck and shown for every other.
        if (truckName == "Renault")
        {
            transform.Find("Colors").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("Colors").gameObject.SetActive(true);
        }

        gameObject.SetActive(true);

    }

    public void ApplyChanges()
    {
        // Nothing is saved when money is short; the NoMoney panel is shown and all pending choices
        // stay as they are.
        if (Prefs.Money < total)
        {
            transform.Find("NoMoney").gameObject.SetActive(true);
            return;
        }
        if (selectedBottomColor != string.Empty)
        {
            Prefs.TruckBottomColor = selectedBottomColor;
        }
        if (selectedHeadColor != string.Empty)
        {
            Prefs.TruckTopColor = selectedHeadColor;
        }
        // A nonzero selection becomes the slot's item and is marked bought for this truck; 0
        // clears the slot, which is how a Remove takes effect.
        if (selectedMiddle != 0)
        {
            Prefs.TruckMiddleItem = selectedMiddle;
            Prefs.SetBoughtMiddleItem(truckName, selectedMiddle);
        }
        else
        {
            Prefs.TruckMiddleItem = 0;
        }
        if (selectedBottom != 0)
        {
            Prefs.TruckBottomItem = selectedBottom;
            Prefs.SetBoughtBottomItem(truckName, selectedBottom);
        }
        else
        {
            Prefs.TruckBottomItem = 0;
        }
        if (selectedTop != 0)
        {
            Prefs.TruckTopItem = selectedTop;
            Prefs.SetBoughtTopItem(truckName, selectedTop);
        }
        else
        {
            Prefs.TruckTopItem = 0;
        }

        // Init.SetUpgrade on the main camera is called only after Prefs hold the new choices, and
        // before the display is hidden.
        Camera.main.GetComponent<Init>().SetUpgrade();
        GameObject.Find("Assets/TruckDetail").gameObject.SetActive(false);
        // Example: 40,000 in money and a total of 12,500 leave 27,500, and MoneySpent grows by
        // 12,500.
        Prefs.Money -= total;
        Prefs.MoneySpent += total;
        transform.parent.parent.Find("Navigation/Panel/Profile/Panel/Balance").GetComponent<Text>().text = TsTools.MoneyStr(Prefs.Money);
        // Pending charges are cleared so the next opening starts at zero; the selections stay,
        // matching what was just saved.
        total = 0;
        SetPrice();
        selectedHeadColor = string.Empty;
        selectedBottomColor = string.Empty;
        gameObject.SetActive(false);

        bottomPriceAdded = false;
        topPriceAdded = false;

        TopPrice = 0f;
        MiddlePrice = 0f;
        BottomPrice = 0f;
    }
    private void OnDisable()
    {
        // Restores the reflection intensity saved by SetTruck and hides the display scene along
        // with this panel.
        RenderSettings.reflectionIntensity = refIntencity;
        GameObject.Find("Assets").transform.Find("TruckDetail").gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void ChangeColor(string color)
    {
        if (color != "Grey")
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + color) as Texture);
        }
        else
        {
            truck.transform.Find("Chassis/Body").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
        }
        selectedBottomColor = color;
        // The body color charge is 500 at most: choosing Blue over a saved Red adds 500, then
        // Green adds nothing more, and going back to Red removes the 500.
        if (Prefs.TruckBottomColor != selectedBottomColor)
        {
            if (!bottomPriceAdded)
            {
                total += 500;
            }
            bottomPriceAdded = true;
        }
        else
        {
            if (bottomPriceAdded)
            {
                total -= 500;
                bottomPriceAdded = false;
            }
        }

        SetPrice();
    }

    public void ChangeHeadColor(string color)
    {
        if (color != "Grey")
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", Resources.Load("Truck/Colors/" + color) as Texture);
        }
        else
        {
            truck.transform.Find("Chassis/Head").GetComponent<MeshRenderer>().material.SetTexture("_DetailAlbedoMap", null);
        }
        selectedHeadColor = color;
        // Same 500 rule as the body color, tracked separately with topPriceAdded against the saved
        // head color.
        if (Prefs.TruckTopColor != selectedHeadColor)
        {
            if (!topPriceAdded)
            {
                total += 500;
            }
            topPriceAdded = true;
        }
        else
        {
            if (topPriceAdded)
            {
                total -= 500;
                topPriceAdded = false;
            }
        }

        SetPrice();
    }

    void SetPrice()
    {
        // Both the Apply button and the confirmation text show the same pending total.
        transform.Find("Apply/Text").GetComponent<Text>().text = "Total : " + TsTools.MoneyStr(total);
        transform.Find("Sure/Bg/Text").GetComponent<Text>().text = "Are you sure? Do you want to apply changes for " + TsTools.MoneyStr(total) + " ?";

    }

    public void InstiateItem(int item, string type)
    {
        // Top items sit under Chassis/Head/Upgrade/Top, and Middle and Bottom items under
        // Chassis/Upgrade/Middle or Bottom; the slot is emptied first so it holds one item model.
        foreach (Transform child in truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : string.Empty) + "Upgrade/" + type))
        {
            Destroy(child.gameObject);
        }
        // The prefab path is Truck/Upgrade/<type>/<item>, so item 3 in the Middle slot loads
        // Truck/Upgrade/Middle/3.
        GameObject go = Instantiate(Resources.Load("Truck/Upgrade/" + type + "/" + item), truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : string.Empty) + "Upgrade/" + type)) as GameObject;

        int upgradeLayer = LayerMask.NameToLayer("Upgrade");
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = upgradeLayer;
        }

        // Records the choice that ApplyChanges will save; prices are left alone here and handled
        // by InstiateTop, InstiateMiddle and InstiateBottom.
        if (type == "Bottom")
        {
            selectedBottom = item;
        }
        else if (type == "Middle")
        {
            selectedMiddle = item;
        }
        else if (type == "Top")
        {
            selectedTop = item;
        }

        // The item is the selection whether or not a placement entry matches this truck and item;
        // the entry only places it. Without one, the model stays at the prefab's default transform.
        Custom.UpgradePos[] placements = type == "Top" ? Custom.TopItemsPos : type == "Middle" ? Custom.MiddleItemsPos : Custom.BottomItemsPos;
        foreach (Custom.UpgradePos placement in placements)
        {
            if (placement.truck == Prefs.CurrentTruck && item == placement.item)
            {
                go.transform.localPosition = placement.pos;
                go.transform.localRotation = Quaternion.Euler(placement.rot);
                go.transform.localScale = placement.scale;
                break;
            }
        }

        // Only the button named by the item number stays highlighted, and Remove becomes available
        // for the slot.
        foreach (Transform child in transform.Find("Options/" + type))
        {
            if (child.name != "Remove" && child.name != "Close")
            {
                child.Find("Selected").gameObject.SetActive(false);
            }
        }
        transform.Find("Options/" + type + "/" + item + "/Selected").gameObject.SetActive(true);
        transform.Find("Options/" + type + "/Remove").gameObject.SetActive(true);
    }

    public void InstiateTop(int item)
    {
        InstiateItem(item, "Top");
        // For an unowned item, the slot's previous price is taken out of total and the new one
        // added, so switching items does not stack charges.
        if (!Prefs.GetBoughtTopItem(truckName, item))
        {
            if (TopPrice != 0f)
            {
                total -= TopPrice;
            }
            string str = transform.Find("Options/Top/" + item + "/Price").GetComponent<Text>().text;
            // The price comes from the button's label: commas, dots, $ and € are stripped, so
            // "$12,500" becomes 12500.
            str = str.Trim().Replace(",", string.Empty).Replace(".", string.Empty);
            str = str.Replace("$", string.Empty);
            str = str.Replace("€", string.Empty);
            TopPrice = float.Parse(str);
            total += TopPrice;
            SetPrice();
        }
        else
        {
            // An owned item costs nothing, so any earlier price for this slot is removed from
            // total.
            if (TopPrice != 0f)
            {
                total -= TopPrice;
            }
            TopPrice = 0f;
            SetPrice();
        }
    }

    /// <summary>
    /// Same pricing as InstiateTop, applied to the Middle slot.
    /// </summary>
    public void InstiateMiddle(int item)
    {
        InstiateItem(item, "Middle");
        if (!Prefs.GetBoughtMiddleItem(truckName, item))
        {
            if (MiddlePrice != 0f)
            {
                total -= MiddlePrice;
            }
            string str = transform.Find("Options/Middle/" + item + "/Price").GetComponent<Text>().text;
            str = str.Trim().Replace(",", string.Empty).Replace(".", string.Empty);
            str = str.Replace("$", string.Empty);
            str = str.Replace("€", string.Empty);
            MiddlePrice = float.Parse(str);
            total += MiddlePrice;
            SetPrice();
        }
        else
        {
            if (MiddlePrice != 0f)
            {
                total -= MiddlePrice;
            }
            MiddlePrice = 0f;
            SetPrice();
        }
    }

    /// <summary>
    /// Same pricing as InstiateTop, applied to the Bottom slot.
    /// </summary>
    public void InstiateBottom(int item)
    {
        InstiateItem(item, "Bottom");
        if (!Prefs.GetBoughtBottomItem(truckName, item))
        {
            if (BottomPrice != 0f)
            {
                total -= BottomPrice;
            }
            string str = transform.Find("Options/Bottom/" + item + "/Price").GetComponent<Text>().text;
            str = str.Trim().Replace(",", string.Empty).Replace(".", string.Empty);
            str = str.Replace("$", string.Empty);
            str = str.Replace("€", string.Empty);
            BottomPrice = float.Parse(str);
            total += BottomPrice;
            SetPrice();
        }
        else
        {
            if (BottomPrice != 0f)
            {
                total -= BottomPrice;
            }
            BottomPrice = 0f;
            SetPrice();
        }
    }

    public void RemoveSelection(string type)
    {
        // Takes the slot's pending price out of total and remembers the current selection, so the
        // model is destroyed only when one exists.
        int item = 0;
        if (type == "Bottom")
        {
            if (BottomPrice != 0f)
            {
                total -= BottomPrice;
            }
            BottomPrice = 0f;
            item = selectedBottom;
        }
        else if (type == "Middle")
        {
            if (MiddlePrice != 0f)
            {
                total -= MiddlePrice;
            }
            MiddlePrice = 0f;
            item = selectedMiddle;
        }
        else if (type == "Top")
        {
            if (TopPrice != 0f)
            {
                total -= TopPrice;
            }
            TopPrice = 0f;
            item = selectedTop;
        }
        SetPrice();

        foreach (Transform child in transform.Find("Options/" + type))
        {
            if (child.name != "Remove" && child.name != "Close")
            {
                child.Find("Selected").gameObject.SetActive(false);
            }
        }

        if (item != 0)
        {
            // Empties the slot's model container and sets the selection to 0, so ApplyChanges will
            // clear the saved item for this slot.
            foreach (Transform child in truck.transform.Find("Chassis/" + (type == "Top" ? "Head/" : string.Empty) + "Upgrade/" + type))
            {
                Destroy(child.gameObject);
            }
            if (type == "Bottom")
            {
                selectedBottom = 0;
            }
            else if (type == "Middle")
            {
                selectedMiddle = 0;
            }
            else if (type == "Top")
            {
                selectedTop = 0;
            }
        }

        // Remove stays hidden until InstiateItem fills the slot again.
        transform.Find("Options/" + type + "/" + "Remove").gameObject.SetActive(false);


    }
}
