/*
 * Runs a paid or ad-rewarded roadside rescue for the player vehicle. ShowUI pauses time and fills
 * the rescue menu text. Video hands off to the rewarded-ad manager, and Rescue, called with the
 * reward flag, moves the vehicle and ends by calling HideUI, which restores time. When
 * Prefs.IsTrailerContacted is false, the vehicle goes to the TruckSpawn of the spawn area whose
 * TrailerSpawn is nearest. Otherwise the vehicle and trailer are placed together on the nearest
 * navigation-path point.
 */
using UnityEngine;
using UnityEngine.UI;

public class RescueTruck : MonoBehaviour
{
    public void ShowUI()
    {
        // default is 0 for float, so simulation time stops while the menu is open; HideUI restores
        // both values.
        Time.timeScale = default;
        Time.fixedDeltaTime = default;

        GameObject.Find("UI").transform.Find("RescueMenu").gameObject.SetActive(true);

        // With a trailer attached, the text names no destination; without one, it names the spawn
        // area that Rescue will also pick.
        if (Prefs.IsTrailerContacted)
            GameObject.Find("UI/RescueMenu/Window/Text").GetComponent<Text>().text = $"Road assistance will take your vehicle to the road for {TsTools.MoneyStr(500)} \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> assistance";
        else
        {
            string areaName = string.Empty;
            // Start value for a nearest-search: a spawn farther than this is never chosen, and if
            // none is closer, areaName stays empty.
            float minDistance = 1500000f;

            Transform player = FindObjectOfType<RCC_CarControllerV3>().transform;
            foreach (Transform spawn in GameObject.Find("Areas/SpawnPoints").transform)
            {
                float distance = Vector3.Distance(spawn.Find("TrailerSpawn").transform.position, player.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    areaName = spawn.name;
                }
            }

            GameObject.Find("UI/RescueMenu/Window/Text").GetComponent<Text>().text = $"Road assistance will take your vehicle to {areaName} for {TsTools.MoneyStr(500)} \r\n\r\n Alternatively you can watch an ad video for <color=#008000ff>free</color> assistance";
        }
        // Both buttons are reset on every show, so a Video button left non-interactable earlier is
        // enabled again.
        GameObject.Find("UI/RescueMenu/Window/Yes/Text").GetComponent<Text>().text = $"Pay {TsTools.MoneyStr(500)}";
        GameObject.Find("UI/RescueMenu/Window/Video/Text").GetComponent<Text>().text = "Watch Video";
        GameObject.Find("UI/RescueMenu/Window/Video").GetComponent<Button>().interactable = true;
    }
    public void HideUI()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = RCC_Settings.Instance.fixedTimeStep;

        GameObject.Find("UI").transform.Find("RescueMenu").gameObject.SetActive(false);
    }
    public void Video()
    {
        RewardedAdsManager adsManager = GameObject.Find("Assets/Ads/RewardedVideo").GetComponent<RewardedAdsManager>();
        // The type is set before ShowAd is called, so the manager holds "Rescue" when it shows the
        // ad.
        adsManager.type = "Rescue";
        adsManager.ShowAd();
    }
    /// <summary>
    /// isRewarded true skips the 500 charge at the end; both branches finish by hiding the menu and
    /// restoring time.
    /// </summary>
    public void Rescue(bool isRewarded)
    {
        GameObject PlayerCar = FindObjectOfType<RCC_CarControllerV3>().gameObject;
        if (!Prefs.IsTrailerContacted)
        {
            string areaName = string.Empty;
            Transform truckSpawn = null;
            float minDistance = 1500000f;
            foreach (Transform spawn in GameObject.Find("Areas/SpawnPoints").transform)
            {
                float distance = Vector3.Distance(spawn.Find("TrailerSpawn").transform.position, PlayerCar.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    areaName = spawn.name;
                    // truckSpawn is kept in step with areaName, so the vehicle lands at the
                    // TruckSpawn of the same nearest area; it stays null if no spawn is within
                    // 1500000 units.
                    truckSpawn = spawn.Find("TruckSpawn").transform;
                }
            }

            // Motion is cleared while the body sleeps and the transform is moved, then WakeUp
            // restores simulation at the new pose.
            PlayerCar.GetComponent<Rigidbody>().Sleep();
            PlayerCar.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

            PlayerCar.transform.Find("Chassis/Head").GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
            PlayerCar.transform.position = truckSpawn.position;
            PlayerCar.transform.rotation = truckSpawn.rotation;

            PlayerCar.transform.Find("Chassis/Head").transform.localPosition = new Vector3(0f, 1.85f, 1.7f);
            // The head's local pose is reset: the five listed vehicle names get a -90° X rotation,
            // all others get identity.
            PlayerCar.transform.Find("Chassis/Head").transform.localRotation = PlayerCar.name == "Daf" || PlayerCar.name == "Iveco" || PlayerCar.name == "Ford" || PlayerCar.name == "Renault" || PlayerCar.name == "Scania" ? Quaternion.Euler(-90f, 0f, 0f) : Quaternion.Euler(0f, 0f, 0f);

            PlayerCar.GetComponent<Rigidbody>().WakeUp();
        }
        else
        {
            GameObject trailer = GameObject.FindWithTag("Trailer");
            float minDistance = 1500000f;

            Transform closestPath = null;
            bool isReversed = false;
            // Searches every child of every group under NavigationPath for the point closest to
            // the vehicle, keeping the orientation flag of that point's group.
            foreach (Transform group in GameObject.Find("NavigationPath").transform)
            {
                foreach (Transform navPath in group)
                {
                    float distance = Vector3.Distance(navPath.position, PlayerCar.transform.position);
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        closestPath = navPath;
                        // && binds tighter than ||, so the point counts as reversed if its group
                        // has a NavigationPath whose IsArrowsStraight is false, or if the group
                        // name contains "enter" in any case.
                        if (group.GetComponent<NavigationPath>() && !group.GetComponent<NavigationPath>().IsArrowsStraight || group.name.ToLower().Contains("enter"))
                            isReversed = true;
                        else
                            isReversed = false;
                    }
                }
            }

            closestPath.GetComponent<FluffyUnderware.Curvy.CurvySplineSegment>().BakeOrientation(true);

            PlayerCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
            PlayerCar.GetComponent<Rigidbody>().Sleep();

            PlayerCar.transform.Find("Chassis/Head").GetComponent<Rigidbody>().velocity = Vector3.zero;
            PlayerCar.transform.Find("Chassis/Head").GetComponent<Rigidbody>().Sleep();

            trailer.GetComponent<Rigidbody>().velocity = Vector3.zero;
            trailer.GetComponent<Rigidbody>().Sleep();

            // The vehicle is placed 3 units below the path point's height.
            PlayerCar.transform.position = new Vector3(closestPath.position.x, closestPath.position.y - 3, closestPath.position.z);

            PlayerCar.transform.Find("Chassis/Head").transform.localPosition = new Vector3(0f, 1.85f, 1.7f);
            PlayerCar.transform.Find("Chassis/Head").transform.localRotation = PlayerCar.name == "Daf" || PlayerCar.name == "Iveco" || PlayerCar.name == "Ford" || PlayerCar.name == "Renault" || PlayerCar.name == "Scania" ? Quaternion.Euler(-90f, 0f, 0f) : Quaternion.Euler(0f, 0f, 0f);

            PlayerCar.transform.rotation = closestPath.rotation;
            PlayerCar.GetComponent<Rigidbody>().WakeUp();
            PlayerCar.transform.Find("Chassis/Head").GetComponent<Rigidbody>().WakeUp();

            trailer.GetComponent<Rigidbody>().WakeUp();

            // The 180° turn comes after the vehicle takes the path rotation, and the trailer
            // copies the final rotation on the next line.
            if (isReversed)
                PlayerCar.transform.Rotate(0, 180, 0);

            trailer.transform.rotation = PlayerCar.transform.rotation;
            // The trailer is placed at the vehicle's connect point plus its own connect offset
            // turned by its yaw minus 180°; e.g. a local connect point (0, -1.2, 4) at yaw 0 gives
            // offset (0, 1.2, -4).
            trailer.transform.position = PlayerCar.transform.Find("Static/ConnectPoint").transform.position + Quaternion.Euler(0, trailer.transform.eulerAngles.y - 180, 0) * new Vector3(0, Mathf.Abs(trailer.transform.Find("Static/ConnectPoint").localPosition.y), trailer.transform.Find("Static/ConnectPoint").localPosition.z);

            trailer.GetComponent<Rigidbody>().isKinematic = false;
            // The joint anchor uses the vehicle connect point's local y and z with x forced to 0.
            trailer.GetComponent<ConfigurableJoint>().connectedAnchor = new Vector3(0, PlayerCar.transform.Find("Static/ConnectPoint").transform.localPosition.y, PlayerCar.transform.Find("Static/ConnectPoint").transform.localPosition.z);

            // Any collider named "Player Sensor" within 15 units of the chosen path point has its
            // parent object deactivated.
            Collider[] cols = Physics.OverlapSphere(closestPath.position, 15);
            foreach (Collider col in cols)
                if (col.name == "Player Sensor")
                    col.transform.parent.gameObject.SetActive(false);
        }


        if (!isRewarded)
        {
            // Only a paid rescue charges: 500 leaves Money and is added to MoneySpent, with no
            // balance check in this method.
            Prefs.Money -= 500;
            Prefs.MoneySpent += 500;
        }

        HideUI();
    }
}
