/*
 * Runs a roadside service point that either repairs or refuels, chosen by Type. A "PlayerTraffic"
 * collider entering opens the RepairGas panel, shows the price and wires Pay to a paid call and
 * Watch to a rewarded ad. Repair and Gas fill the gauge, close the panel, charge unless rewarded,
 * set the Prefs value to 1 and show a message. HideMessage hides that message after 3 s.
 * hasEntered keeps the panel from being rebuilt while the vehicle is inside.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class RepairAndGas : MonoBehaviour
{
    public float price;
    public string Type;

    bool hasEntered;


    public void Repair(bool isRewarded)
    {

        GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>().fillAmount = 1;
        GameObject.Find("UI/RepairGas").gameObject.SetActive(false);

        if (!isRewarded)
        {
            // The cost scales with the missing fraction, truncated to int. For example, with price
            // 2 and TruckDamage 0.6, the cost is 0.4 × 1000 = 400.
            int price = (int)((1 - Prefs.TruckDamage) * (this.price * 500));
            Prefs.Money -= price;
            Prefs.MoneySpent += price;
        }
        // A TruckDamage of 1 is the undamaged state, matching a full gauge.
        Prefs.TruckDamage = 1f;
        GameObject.Find("UI/DashBoard/TruckDamage/Message/Image/Text").GetComponent<Text>().text = "Truck\r\nRepaired!";

        GameObject.Find("UI/DashBoard/TruckDamage/Message").gameObject.SetActive(true);
        StartCoroutine(HideMessage("Repair"));
    }

    public void Gas(bool isRewarded)
    {
        GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount = 1;
        GameObject.Find("UI/RepairGas").gameObject.SetActive(false);
        if (!isRewarded)
        {
            // With Fuel 0.25 and price 1.5, the cost is 0.75 × 1200 = 900.
            int price = (int)((1 - Prefs.Fuel) * (this.price * 800));
            Prefs.Money -= price;
            Prefs.MoneySpent += price;
        }
        Prefs.Fuel = 1;
        GameObject.Find("UI/DashBoard/Fuel/Message").gameObject.SetActive(true);
        GameObject.Find("UI/DashBoard/Fuel/Message/Image/Text").GetComponent<Text>().text = "Truck\r\nRefilled!";

        StartCoroutine(HideMessage("Fuel"));
    }
    /// <summary>
    /// The parameter Type hides the field of the same name; only the string passed in picks which
    /// message to hide.
    /// </summary>
    IEnumerator HideMessage(string Type)
    {

        yield return new WaitForSeconds(3);
        if (Type == "Repair")
        {
            GameObject.Find("UI/DashBoard/TruckDamage/Message").gameObject.SetActive(false);
        }
        else
        {
            GameObject.Find("UI/DashBoard/Fuel/Message").gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter(Collider c)
    {
        // The flag stops several colliders of the same vehicle from resetting the panel and its
        // listeners.
        if (c.tag == "PlayerTraffic" && !hasEntered)
        {
            hasEntered = true;
            GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(true);
            GameObject.Find("UI/RepairGas/Bg/Watch/Text").GetComponent<Text>().text = "Watch Video";
            // Re-enabling Watch and resetting its text happens on every visit, before either
            // service wires its buttons.
            GameObject.Find("UI/RepairGas/Bg/Watch/").GetComponent<Button>().interactable = true;
            if (Type == "Repair")
            {
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(() =>
                {
                    Repair(false);
                });

                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // The ad manager's type is set just before ShowAd so it is told which service
                    // the video is for.
                    var video = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                    video.type = "Repair";
                    video.ShowAd();
                });
                // The displayed price uses the same formula as Repair(false), so the quote matches
                // the charge if damage does not change meanwhile.
                int price = (int)((1 - Prefs.TruckDamage) * (this.price * 500));
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + price.MoneyStr();

                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text = "Do you want to repair truck? It will cost " + price.MoneyStr() + " \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> repair";
            }
            else
            {
                // Prefs.Fuel is synced from the dashboard gauge before pricing, so the gauge's
                // current fill drives both the quote and the charge.
                Prefs.Fuel = GameObject.Find("UI/DashBoard/Fuel/Radial").GetComponent<Image>().fillAmount;

                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Pay").GetComponent<Button>().onClick.AddListener(() =>
                {
                    Gas(false);
                });

                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI/RepairGas/Bg/Watch").GetComponent<Button>().onClick.AddListener(() =>
                {
                    var video = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
                    video.type = "Gas";
                    video.ShowAd();
                });
                int price = (int)((1 - Prefs.Fuel) * (this.price * 800));
                GameObject.Find("UI/RepairGas/Bg/Pay/Text").GetComponent<Text>().text = "Pay " + price.MoneyStr();

                // The litre figure is price / this.price, which is (1 − Fuel) × 800. Fuel 0.25
                // therefore shows 600 L, truncated to int.
                GameObject.Find("UI/RepairGas/Bg/Text").GetComponent<Text>().text = "Do you want to refill your truck?\n\n Fuel Needed : " + (int)(price / this.price) + " L\nTotal Cost : " + price.MoneyStr() + " \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> fuel";
            }
        }
    }

    /// <summary>
    /// Any collider leaving, whatever its tag, clears hasEntered and hides the panel.
    /// </summary>
    void OnTriggerExit(Collider other)
    {

        hasEntered = false;
        GameObject.Find("UI").transform.Find("RepairGas").gameObject.SetActive(false);


    }
}
