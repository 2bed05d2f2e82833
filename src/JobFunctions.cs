/*
 * Finishes a delivery job and animates the result. AutoPark computes payout and XP, fills the
 * job-done panel, writes progress into Prefs and saves, then starts TimeStop. After a short delay
 * TimeStop slows time, swaps in pause music and sets startAnimate so Update animates the XP ring.
 * The fields lvlBefore, xpBefore, xpToLevelUp, lvlRaised, xp and xp2lvl are written by AutoPark
 * and read by Update, so AutoPark must run before the animation starts. SocialTs reports
 * leaderboards and achievements, ShowParkUi picks which parking control to show, and Continue
 * dismisses the panel afterwards.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public partial class JobFunctions : MonoBehaviour
{
      Image ring;
      Text xpText;
      /// <summary>
      /// Animation state: lvlBefore, xpBefore and xpToLevelUp start at the pre-job values and are
      /// advanced by Update, lvlRaised counts level-ups still to animate, and xp and xp2lvl are the
      /// final values the ring settles on.
      /// </summary>
      int lvlBefore, xpBefore, xpToLevelUp, lvlRaised, xp, xp2lvl;
      bool startAnimate, isProfileImgSet;
      /// <summary>
      /// time holds the real seconds since the previous Update, taken from realtimeSinceStartup, so
      /// the animation keeps its pace after TimeStop drops timeScale to 0.02.
      /// </summary>
      float time, lastRealTime;

      public void AutoPark(bool isAutoPark)
      {
            // Ring
            ring = transform.Find("Panel/Top/Logo/Ring").GetComponent<Image>();
            // The ring starts at the stored progress from before this job's XP is added.
            ring.fillAmount = (float)Prefs.Xp / Prefs.XpToLevelUp;
            Camera.main.GetComponent<Init>().FinishJob();

            // Destroy park spot
            Destroy(GameObject.Find("Areas/DeliverAreas/" + Prefs.Job.To + "/ParkSpot(Clone)").gameObject);

            // Clearing JobID marks that no job is active; LoadMap checks JobID == 0 to decide
            // whether a city's job board is shown.
            Prefs.IsTrailerContacted = false;
            Prefs.Job.JobID = 0;

            // XP text
            xpText = transform.Find("Panel/Top/XP").GetComponent<Text>();

            //Auto Park UI
            GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(false);

            // Show job done
            GameObject jobDone = GameObject.Find("UI").transform.Find("JobDone").gameObject;

            float reward = Prefs.Job.Reward;
            float parkingReward = 100;
            float damage = 0;
            // XP from the reward is a sixth of it, so a reward of 600 gives 100 XP.
            float rewardXP = Prefs.Job.Reward / 6;
            float parkingXP = 100;
            float damageXP = 0;
            // Auto parking earns neither the 100 money nor the 100 XP parking bonus, and both park
            // lines show "-".
            if (isAutoPark)
            {
                  parkingXP = 0;
                  parkingReward = 0;
            }
            // TrailerDamage acts as trailer health, with 1 meaning intact. Below 1 the penalty
            // grows linearly, up to a fifth of the reward at 0 or below. For example, reward 1000
            // and TrailerDamage 0.6 give damage -(0.4 × 200) = -80 and damageXP about -26.7. Both
            // are negative, so they subtract in the totals.
            if (Prefs.TrailerDamage < 1)
            {
                  float trailerHealth = Prefs.TrailerDamage;
                  if (trailerHealth <= 0)
                        trailerHealth = 0;
                  damage -= (1 - trailerHealth) * (Prefs.Job.Reward / 5);
                  damageXP = damage / 3;
            }

            jobDone.transform.Find("Panel/Content/Reward").GetComponent<Text>().text = TsTools.MoneyStr(reward);
            jobDone.transform.Find("Panel/Content/Park").GetComponent<Text>().text = parkingReward != 0 ? TsTools.MoneyStr(parkingReward) : "-";
            jobDone.transform.Find("Panel/Content/Damage").GetComponent<Text>().text = TsTools.MoneyStr(damage);
            jobDone.transform.Find("Panel/Content/Total").GetComponent<Text>().text = TsTools.MoneyStr(reward + parkingReward + damage);

            jobDone.transform.Find("Panel/Content/RewardXP").GetComponent<Text>().text = TsTools.NumberStr(rewardXP) + " XP";
            jobDone.transform.Find("Panel/Content/ParkXP").GetComponent<Text>().text = parkingXP != 0 ? TsTools.NumberStr(parkingXP) + " XP" : "-";
            jobDone.transform.Find("Panel/Content/DamageXP").GetComponent<Text>().text = TsTools.NumberStr(damageXP) + " XP";
            jobDone.transform.Find("Panel/Content/TotalXP").GetComponent<Text>().text = TsTools.NumberStr(rewardXP + parkingXP + damageXP) + " XP";

            // Random.Range with int arguments excludes the upper bound, so the shown distance is
            // the job's km plus an offset from -10 to 9. The same value is added to
            // DistanceDriven.
            int jobDistance = Prefs.Job.Km + UnityEngine.Random.Range(-10, 10);
            jobDone.transform.Find("Panel/Top/Dist/Text").GetComponent<Text>().text = jobDistance + " KM";

            // Elapsed in-game time is the sky cycle's ticks minus the stored Prefs.Job.Time. It is
            // read as TimeSpan ticks and shown as days, hours and minutes.
            long tick = GameObject.FindObjectOfType<TOD_Sky>().Cycle.Ticks - Prefs.Job.Time;
            TimeSpan t = new TimeSpan(tick);
            jobDone.transform.Find("Panel/Top/Time/Text").GetComponent<Text>().text = t.Days + "d " + t.Hours + "h " + t.Minutes + "m";
            GameObject.Find("UI/DashBoard/BottomBg/CurrentJob").GetComponent<Text>().text = string.Empty;

            // Money receives the same sum as the Total line; damage is negative, so it lowers the
            // payout.
            Prefs.Money = Prefs.Money + reward + parkingReward + damage;
            // The pre-job level and XP are captured before Prefs changes, so the panel and Update
            // animate from the old values.
            lvlBefore = Prefs.Level;
            xpBefore = Prefs.Xp;
            xpToLevelUp = Prefs.XpToLevelUp;
            jobDone.transform.Find("Panel/Top/Lvl").GetComponent<Text>().text = "Lvl " + lvlBefore;
            xpText.text = xpBefore + " / " + xpToLevelUp;

            // Fractional XP is truncated before it is applied. For example, xpBefore 800,
            // threshold 1000 and levelXP 450 give 1250 / 1000 = 1 level raised and 250 XP carried
            // over. Integer division makes the check true only once the sum reaches the threshold.
            int levelXP = (int)(rewardXP + parkingXP + damageXP);
            if ((xpBefore + levelXP) / xpToLevelUp >= 1)
            {
                  // Level up 
                  lvlRaised = Mathf.FloorToInt((xpBefore + levelXP) / xpToLevelUp);
                  Prefs.Level = lvlBefore + lvlRaised;
                  Prefs.Xp = (xpBefore + levelXP) % xpToLevelUp;
            }
            else
            {
                  lvlRaised = 0;
                  Prefs.Xp = xpBefore + levelXP;
            }
            // The final XP and threshold are read back after Level and Xp are written. Update's
            // second phase eases the ring toward xp / xp2lvl.
            xp = Prefs.Xp;
            xp2lvl = Prefs.XpToLevelUp;

            Prefs.CompetedJobs++;
            Prefs.DistanceDriven += jobDistance;
            Prefs.MoneyEarnt += reward + parkingReward + damage;
            // Resetting TrailerDamage to 1 means the next job's penalty starts from an intact
            // trailer.
            Prefs.TrailerDamage = 1;


            jobDone.SetActive(true);
            GameObject.FindObjectOfType<RCC_CarControllerV3>().transform.Find("Static").gameObject.SetActive(true);

            // Progress is saved before TimeStop and SocialTs run.
            Camera.main.GetComponent<Init>().SaveGame();

            // When the player is in a city, that city's repair Jobs board is shown again, matching
            // LoadMap, which shows it only when JobID is 0.
            if (Prefs.CurrentCity != string.Empty)
            {
                  GameObject.Find("Map").transform.Find("Cities/" + Prefs.CurrentCity + "/" + Prefs.CurrentCity + "Repair/Jobs").gameObject.SetActive(true);
            }
            StartCoroutine(TimeStop());

            // Any exception from social reporting or the asset unload is swallowed, so AutoPark
            // still completes.
            try
            {
                  SocialTs();
                  Resources.UnloadUnusedAssets();
            }
            catch { }
      }

      /// <summary>
      /// Reports the completed-job count and the distance to two leaderboards. Each achievement is
      /// reported only when its threshold is met and its PlayerPrefs flag is still 0. The flag
      /// becomes 1 only in a successful callback, so a failed report is tried again after the next
      /// job. The achievement ID passed differs between iOS and other platforms.
      /// </summary>
      void SocialTs()
      {
            if (Social.localUser.authenticated)
            {
                  Social.ReportScore(Prefs.CompetedJobs, "LEADERBOARD_COMPLETED_JOBS_ID", (bool success) => { });
                  Social.ReportScore(Prefs.DistanceDriven, "LEADERBOARD_DISTANCE_ID", (bool success) => { });

                  bool isIOS = Application.platform == RuntimePlatform.IPhonePlayer;

                  if (Prefs.CompetedJobs >= 1 && PlayerPrefs.GetInt("ondsad3k3kk3xylcn", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "ontheroad" : "ACHIEVEMENT_ON_THE_ROAD_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("ondsad3k3kk3xylcn", 1); } });
                  }

                  if (Prefs.CompetedJobs >= 20 && PlayerPrefs.GetInt("ask3xx45abdkl", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "enthusiastic" : "ACHIEVEMENT_ENTHUSIASTIC_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("ask3xx45abdkl", 1); } });
                  }

                  if (Prefs.CompetedJobs >= 50 && PlayerPrefs.GetInt("asds323fftgyaner", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "workaholic" : "ACHIEVEMENT_WORKAHOLIC_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("asds323fftgyaner", 1); } });
                  }


                  if (Prefs.DistanceDriven >= 1000 && PlayerPrefs.GetInt("r2rkzasd23kbardak", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "newbiedriver" : "ACHIEVEMENT_NEWBIE_DRIVER_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("r2rkzasd23kbardak", 1); } });
                  }

                  if (Prefs.DistanceDriven >= 5000 && PlayerPrefs.GetInt("asd223l23llosmn2saetr", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "traveler2" : "ACHIEVEMENT_TRAVELER_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("asd223l23llosmn2saetr", 1); } });
                  }

                  if (Prefs.DistanceDriven >= 10000 && PlayerPrefs.GetInt("asd23asmtnssmmskx34", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "kingoftheroads" : "ACHIEVEMENT_KING_OF_THE_ROADS_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("asd23asmtnssmmskx34", 1); } });
                  }

                  if (Prefs.Level >= 3 && PlayerPrefs.GetInt("23mmasdm23bergksadse", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "beginner" : "ACHIEVEMENT_BEGINNER_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("23mmasdm23bergksadse", 1); } });
                  }

                  if (Prefs.Level >= 7 && PlayerPrefs.GetInt("eldifsadm3m4mdsfm", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "trucker2" : "ACHIEVEMENT_TRUCKER_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("eldifsadm3m4mdsfm", 1); } });
                  }

                  if (Prefs.Level >= 12 && PlayerPrefs.GetInt("oyna52ma34bilader", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "expert" : "ACHIEVEMENT_EXPERT_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("oyna52ma34bilader", 1); } });
                  }

                  if (Prefs.MoneyEarnt >= 200000 && PlayerPrefs.GetInt("isi423cnebak", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "businessman" : "ACHIEVEMENT_BUSINESSMAN_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("isi423cnebak", 1); } });
                  }


                  if (Prefs.MoneyEarnt >= 500000 && PlayerPrefs.GetInt("hadihadi233", 0) == 0)
                  {
                        Social.ReportProgress((!isIOS ? "wealthy" : "ACHIEVEMENT_WEALTHY_ID"), 100.0f, (bool success) => { if (success) { PlayerPrefs.SetInt("hadihadi233", 1); } });
                  }


                  // On iOS the player's profile image replaces the logo once one is available;
                  // isProfileImgSet stops it being assigned again.
                  if (Application.platform == RuntimePlatform.IPhonePlayer && !isProfileImgSet)
                  {
                        if (Social.localUser.image != null)
                        {
                              transform.Find("Panel/Top/Logo/Mask/Logo").GetComponent<RawImage>().texture = Social.localUser.image;
                              isProfileImgSet = true;
                        }
                  }
            }
      }
      /// <summary>
      /// Runs in two phases while startAnimate is set. While lvlRaised is non-zero, the ring fills
      /// to full once per level-up; after that it eases to the final fraction xp / xp2lvl and
      /// stops.
      /// </summary>
      void Update()
      {
            time = Time.realtimeSinceStartup - lastRealTime;
            lastRealTime = Time.realtimeSinceStartup;

            if (startAnimate)
            {
                  // XP level
                  if (lvlRaised != 0)
                  {

                        // Lerp toward 1 only approaches it, so the 0.93 and 0.99 cutoffs below are
                        // what end each fill.
                        ring.fillAmount = Mathf.Lerp(ring.fillAmount, 1, time * 3);

                        if (ring.fillAmount >= 0.93f)
                        {
                              xpBefore = xpToLevelUp;
                        }
                        else
                        {
                              xpBefore = (int)Mathf.Lerp(xpBefore, xpToLevelUp, time * 4);
                        }

                        xpText.text = xpBefore + " / " + xpToLevelUp;

                        // At 0.99 the level counts as reached. The shown level goes up, the next
                        // threshold comes from TsTools.XpToLevelUp, and the ring and counter
                        // restart from zero for the next pass.
                        if (ring.fillAmount >= 0.99f)
                        {
                              lvlBefore = lvlBefore + 1;
                              xpToLevelUp = TsTools.XpToLevelUp(lvlBefore);
                              transform.Find("Panel/Top/Lvl").GetComponent<Text>().text = "Lvl " + lvlBefore;
                              ring.fillAmount = 0;
                              xpBefore = 0;
                              lvlRaised--;
                        }
                  }
                  else
                  {
                        ring.fillAmount = Mathf.Lerp(ring.fillAmount, (float)xp / xp2lvl, time);
                        xpBefore = (int)Mathf.Lerp(xpBefore, xp, (time / 1.5f));

                        xpText.text = xpBefore + " / " + xp2lvl;
                        // The animation ends once the ring is within 0.01 of its target. At that
                        // point the text is set to the exact final values and startAnimate is
                        // cleared.
                        if (ring.fillAmount >= ((float)xp / xp2lvl) - 0.01f)
                        {
                              xpText.text = xp + " / " + xp2lvl;
                              startAnimate = false;
                        }
                  }
            }
      }

      /// <summary>
      /// After 0.35 seconds, mutes every AudioSource in the scene and replaces this object's own
      /// source with one looping the pause menu's song at half volume. It then slows the game to 2%
      /// speed and sets startAnimate so Update begins the XP animation.
      /// </summary>
      public IEnumerator TimeStop()
      {
            yield return new WaitForSeconds(0.35f);

            AudioSource[] allAudio = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
            foreach (AudioSource audio in allAudio)
            {
                  audio.mute = true;
            }
            // Removing the earlier source first leaves a single AudioSource on this object when
            // TimeStop runs for a later job.
            if (gameObject.GetComponent<AudioSource>())
            {
                  Destroy(gameObject.GetComponent<AudioSource>());
            }

            AudioSource sound = gameObject.AddComponent<AudioSource>();
            sound.clip = GameObject.Find("UI/Pause").GetComponent<MenuEnable>().song;
            sound.volume = 0.5f;
            sound.loop = true;
            sound.Play();
            Time.timeScale = 0.02f;
            // 0.0004 is 0.02 × 0.02, so fixedDeltaTime / timeScale = 0.02 and one physics step
            // still falls every 0.02 real seconds.
            Time.fixedDeltaTime = 0.0004f;
            startAnimate = true;
      }

      /// <summary>
      /// Shows the auto-park panel with exactly one of its three controls: "slider" shows the
      /// slider, "wrong" shows the Wrong message, and any other value shows the button.
      /// </summary>
      public void ShowParkUi(string item)
      {
            GameObject ui = GameObject.Find("UI").transform.Find("Autopark").gameObject;
            ui.SetActive(true);

            if (item == "slider")
            {
                  ui.transform.Find("Bg/Wrong").gameObject.SetActive(false);
                  ui.transform.Find("Bg/Button").gameObject.SetActive(false);
                  ui.transform.Find("Bg/Slider").gameObject.SetActive(true);
            }
            else if (item == "wrong")
            {
                  ui.transform.Find("Bg/Wrong").gameObject.SetActive(true);
                  ui.transform.Find("Bg/Button").gameObject.SetActive(false);
                  ui.transform.Find("Bg/Slider").gameObject.SetActive(false);
            }
            else
            {
                  ui.transform.Find("Bg/Wrong").gameObject.SetActive(false);
                  ui.transform.Find("Bg/Button").gameObject.SetActive(true);
                  ui.transform.Find("Bg/Slider").gameObject.SetActive(false);
            }
      }

      /// <summary>
      /// Destroys the finished job's trailer and calls SetTrailer and SetLabels so the orbit camera
      /// and dashboard refresh. It then hides this panel, and for Prefs.member shows an
      /// interstitial ad.
      /// </summary>
      public void Continue()
      {
            Destroy(GameObject.FindWithTag("Trailer"));
            Camera.main.GetComponent<
                  VehicleCameraController>().mouseOrbit.SetTrailer();
            GameObject.Find("UI/DashBoard").GetComponent<RCC_DashboardInputs>().SetLabels();
            Resources.UnloadUnusedAssets();
            gameObject.SetActive(false);

            if (Prefs.member)
                  GameObject.Find("Assets/Ads").transform.Find("Interstitial").GetComponent<InterstitialAdManager>().ShowAd(false);
      }
}
