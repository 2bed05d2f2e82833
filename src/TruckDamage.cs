/*
 * Handles collisions for a truck or its trailer. Any hit off the Road layer starts a three-second
 * cooldown. For the truck, it lowers a radial dashboard gauge by impact speed, saves the value in
 * Prefs.TruckDamage, shows an engine warning below 0.3 and a wreck panel at zero. For a trailer, a
 * hard enough hit lowers Prefs.TrailerDamage and briefly swaps the job panel for a cargo-damage
 * panel. Truck hits also feed a counter that reports three achievements and is written to
 * PlayerPrefs when the object is disabled, the app pauses or it quits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public partial class TruckDamage : MonoBehaviour
{
    public bool isTrailer;

    /// <summary>
    /// layer holds the Road layer index. accTimes counts damaging truck hits and carries over
    /// between sessions through PlayerPrefs.
    /// </summary>
    int layer, accTimes;
    Image damage;
    /// <summary>
    /// getDamage is the cooldown gate. checkAcc turns false once all three achievement flags are
    /// stored, which stops both counting and saving.
    /// </summary>
    bool checkAcc = true, getDamage = true;
    /// <summary>
    /// isRescueShowing and messageShown stop the wreck and the warning from firing again on every
    /// later hit.
    /// </summary>
    bool auth, isAndroid, isRescueShowing, messageShown;
    private void Start()
    {
        this.layer = LayerMask.NameToLayer("Road");

        if (GameObject.Find("UI") && GameObject.Find("UI/DashBoard/TruckDamage/Radial"))
        {
            damage = GameObject.Find("UI/DashBoard/TruckDamage/Radial").GetComponent<Image>();
        }


        // When all three flags read 1, accTimes stays 0 and is never saved; otherwise the stored
        // count is resumed.
        if (PlayerPrefs.GetInt("ahgjh33d4xgjgr4f", 0) == 1 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f211", 0) == 1 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f21134xs", 0) == 1)
        {
            checkAcc = false;
        }
        else
        {
            accTimes = PlayerPrefs.GetInt("asdasakazaasdasdk3tim", 0);
        }


        auth = Social.localUser.authenticated;
        isAndroid = Application.platform == RuntimePlatform.Android;
    }


    private void OnCollisionEnter(Collision collision)
    {
        if (!getDamage)
        {
            return;
        }

        // Contact with the "Road" layer is ignored before the cooldown starts, so touching the
        // road never blocks damage.
        if (collision.gameObject.layer == layer)
        {
            return;
        }

        // The gate closes before the truck or trailer branch runs, so no hit within three seconds
        // does damage. LastDamage reopens it.
        getDamage = false;
        StartCoroutine(LastDamage());

        if (isTrailer == false)
        {
            // Both flags clear while health is above their mark before the hit, so after a repair
            // the warning and the wreck come again.
            if (damage.fillAmount > 0)
                isRescueShowing = false;
            if (damage.fillAmount >= 0.3)
                messageShown = false;

            // For example, a fill of 0.8 hit at relative speed 200 gives 0.8 - 200/800 = 0.55.
            float health = damage.fillAmount - (collision.relativeVelocity.magnitude / 800f);
            // Values at or below 0.05 snap to 0, so a near-empty gauge ends in a wreck rather than
            // a sliver.
            if (health > 0.05)
            {
                damage.fillAmount = health;
            }
            else
            {
                damage.fillAmount = 0;
            }

            Prefs.TruckDamage = damage.fillAmount;

            // Only the hit that first reaches zero calls Wreck. Later hits at zero skip it until a
            // repair raises the fill above 0.
            if (damage.fillAmount == 0 && isRescueShowing == false)
            {
                isRescueShowing = true;
                Wreck();
            }

            // messageShown is set only when ShowEngineMessage actually shows the panel. While the
            // wreck panel is up it returns early, so this check repeats on later hits.
            if (messageShown == false && damage.fillAmount < 0.3)
            {
                ShowEngineMessage();
            }

            if (checkAcc)
            {
                accTimes++;

                // Each flag is written only in the success callback. A failed report is therefore
                // sent again on the next hit past the same count.
                if (accTimes >= 10 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f", 0) == 0)
                {
                    var achievementID = isAndroid ? "ANDROID_ACHIEVEMENT_ID_CARELESS" : "carelessdriver";
                    Social.ReportProgress(achievementID, 100, (bool success) =>
                    {
                        if (success)
                        {
                            PlayerPrefs.SetInt("ahgjh33d4xgjgr4f", 1);
                        }
                    });
                }

                if (accTimes >= 50 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f211", 0) == 0)
                {
                    var achievementID = isAndroid ? "ANDROID_ACHIEVEMENT_ID_RECKLESS" : "recklessdriver";
                    Social.ReportProgress(achievementID, 100, (bool success) =>
                    {
                        if (success)
                        {
                            PlayerPrefs.SetInt("ahgjh33d4xgjgr4f211", 1);
                        }
                    });
                }

                if (accTimes >= 100 && PlayerPrefs.GetInt("ahgjh33d4xgjgr4f21134xs", 0) == 0)
                {
                    var achievementID = isAndroid ? "ANDROID_ACHIEVEMENT_ID_CLUMSY" : "clumsydriver";
                    Social.ReportProgress(achievementID, 100, (bool success) =>
                    {
                        if (success)
                        {
                            PlayerPrefs.SetInt("ahgjh33d4xgjgr4f21134xs", 1);
                        }
                    });
                }
            }
        }
        else
        {
            Vector3 velocity = collision.relativeVelocity;
            // Trailer impacts at speed 3 or below change nothing but still start the cooldown. At
            // speed 50, 0.05 is taken off.
            if (velocity.magnitude > 3f)
            {
                Prefs.TrailerDamage -= collision.relativeVelocity.magnitude / 1000f;
                StartCoroutine(ShowCargoDamage());
            }
        }
    }

    private void OnDisable()
    {
        if (checkAcc)
        {
            PlayerPrefs.SetInt("asdasakazaasdasdk3tim", accTimes);
        }
    }

    private void OnApplicationQuit()
    {
        if (checkAcc)
        {
            PlayerPrefs.SetInt("asdasakazaasdasdk3tim", accTimes);
        }
    }

    private void OnApplicationPause()
    {
        if (checkAcc)
        {
            PlayerPrefs.SetInt("asdasakazaasdasdk3tim", accTimes);
        }
    }

    private void ShowEngineMessage()
    {
        // The warning is suppressed while the wreck panel is active.
        if (damage.transform.parent.Find("Wreck").gameObject.activeSelf)
        {
            return;
        }

        Transform t = damage.transform.parent.Find("Message");
        t.Find("Image/Text").GetComponent<Text>().text = "Engine needs to be repaired!";
        t.gameObject.SetActive(true);

        StartCoroutine(HideEngineMessage());
        messageShown = true;
    }


    IEnumerator HideEngineMessage()
    {
        yield return new WaitForSeconds(10f);
        // The message is looked up by its path again after the ten-second wait.
        GameObject.Find("UI/DashBoard/TruckDamage/Message").gameObject.SetActive(false);
    }


    private void Wreck()
    {
        // Any pending warning is hidden first, so only the wreck panel is left visible.
        GameObject.Find("UI/DashBoard/TruckDamage/Message").gameObject.SetActive(false);
        damage.transform.parent.Find("Wreck").gameObject.SetActive(true);

        // The engine is stopped only if it is running.
        if (FindObjectOfType<RCC_CarControllerV3>().engineRunning)
        {
            FindObjectOfType<RCC_CarControllerV3>().KillOrStartEngine(false);
        }

        GameObject.Find("UI/DashBoard").GetComponent<DashboardButtons>().isWreckOrFuelOut = true;
    }


    IEnumerator LastDamage()
    {
        yield return new WaitForSeconds(3f);
        this.getDamage = true;
    }


    IEnumerator ShowCargoDamage()
    {
        // The job panel is hidden for three seconds, the same length as the damage cooldown.
        GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CargoDamage").gameObject.SetActive(true);
        GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CurrentJob").gameObject.SetActive(false);
        yield return new WaitForSeconds(3f);
        GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CargoDamage").gameObject.SetActive(false);
        GameObject.Find("UI/DashBoard/BottomBg").transform.Find("CurrentJob").gameObject.SetActive(true);
    }
}
