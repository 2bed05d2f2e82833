/*
 * Streams map areas with trigger volumes. Entering enables the child of "Map" named after this
 * trigger with "Load" removed, placed under "Cities/" when that name matches a Custom.Cities
 * value; leaving disables it again. For a city, its repair Jobs board is shown only when no job is
 * active. Each load also unloads unused assets and all asset bundles.
 */
using UnityEngine;

public partial class LoadMap : MonoBehaviour
{
      bool isInside, isUnloaded;

      /// <summary>
      /// isInside stops a second reload while the player stays inside; exit resets it. The trigger
      /// object's name without "Load" gives the area to activate.
      /// </summary>
      void OnTriggerEnter(Collider other)
      {
            if (other.tag == "Player")
            {
                  if (!isInside)
                  {

                        bool isCity = false;
                        // Replace removes every "Load" in the name, so a trigger named "FooLoad"
                        // maps to the area "Foo".
                        string item = transform.name.Replace("Load", string.Empty);

                        // iterate through all elements of the enum
                        foreach (Custom.Cities city in System.Enum.GetValues(typeof(Custom.Cities)))
                        {
                              // Each enum name is compared exactly and the scan continues after a
                              // match. With no match, the area sits directly under "Map".
                              if (item == city.ToString())
                              {
                                    isCity = true;
                              }
                        }

                        GameObject.Find("Map").transform.Find((isCity ? "Cities/" + item : item)).gameObject.SetActive(true);
                        if (isCity)
                        {
                              // JobID 0 means no active job, the value AutoPark sets when a
                              // delivery ends.
                              if (Prefs.Job.JobID == 0)
                              {
                                    GameObject.Find("Map").transform.Find("Cities/" + item + "/" + item + "Repair/Jobs").gameObject.SetActive(true);
                              }
                              else
                              {
                                    GameObject.Find("Map").transform.Find("Cities/" + item + "/" + item + "Repair/Jobs").gameObject.SetActive(false);
                              }
                        }


                        Resources.UnloadUnusedAssets();
                        // Passing true also unloads objects already loaded from those bundles, not
                        // just the bundle data.
                        AssetBundle.UnloadAllAssetBundles(true);

                        if (Prefs.member)
                              GameObject.Find("Assets/Ads/Interstitial").GetComponent<InterstitialAdManager>().MapLoaded();
                  }
                  // These are set even when the load was skipped, so the flags always follow the
                  // latest enter or exit.
                  isInside = true;
                  isUnloaded = false;
            }
      }

      /// <summary>
      /// isUnloaded stops a repeated unload until the player has entered again.
      /// </summary>
      void OnTriggerExit(Collider other)
      {
            if (other.tag == "Player")
            {
                  if (!isUnloaded)
                  {
                        bool isCity = false;
                        string item = transform.name.Replace("Load", string.Empty);

                        // iterate through all elements of the enum
                        foreach (Custom.Cities city in System.Enum.GetValues(typeof(Custom.Cities)))
                        {
                              if (item == city.ToString())
                              {
                                    isCity = true;
                              }
                        }

                        GameObject.Find("Map").transform.Find((isCity ? "Cities/" + item : item)).gameObject.SetActive(false);
                  }
                  isUnloaded = true;
                  isInside = false;
            }
      }
}
