/*
 * Offers the job list when a PlayerTraffic collider enters this trigger. On Yes it pauses the game
 * and opens the settings panel's Navigation tab with the first job selected. hasEntered keeps the
 * prompt from being set up again until that collider leaves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public partial class OpenJobList : MonoBehaviour
{
      bool hasEntered;

      void OnTriggerEnter(Collider c)
      {
            if (c.tag == "PlayerTraffic" && !hasEntered)
            {
                  hasEntered = true;
                  GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(true);

                  // RemoveAllListeners drops the runtime listener added on an earlier entry, so
                  // one click runs ShowList once.
                  GameObject.Find("UI").transform.Find("ShowJobList/Bg/Yes").GetComponent<Button>().onClick.RemoveAllListeners();
                  GameObject.Find("UI").transform.Find("ShowJobList/Bg/Yes").GetComponent<Button>().onClick.AddListener(delegate { ShowList(); });
            }
      }

      /// <summary>
      /// Only PlayerTraffic leaving this trigger hides the prompt.
      /// </summary>
      void OnTriggerExit(Collider other)
      {
            if (other.tag == "PlayerTraffic")
            {
                  hasEntered = false;
                  GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(false);
            }
      }

      void ShowList()
      {
            GameObject.Find("UI/Pause").GetComponent<Button>().onClick.Invoke();

            GameObject.Find("UI/SettingsPanel/Navigation").GetComponent<JobList>().refreshedTime = 0;
            GameObject.Find("UI/SettingsPanel/Header").GetComponent<MenuChange>().OnMenuChanged("Navigation");

            GameObject.Find("UI/SettingsPanel/Settings").gameObject.SetActive(false);
            GameObject.Find("UI/SettingsPanel/Controls").gameObject.SetActive(false);
            GameObject.Find("UI/SettingsPanel/Garage").gameObject.SetActive(false);
            GameObject.Find("UI/SettingsPanel/Navigation").gameObject.SetActive(true);

            // Simulated clicks on the NoJob button and then on Job1 select the first listed job,
            // and Job1's highlight image is switched on.
            GameObject.Find("UI/SettingsPanel/Navigation/Panel/NoJob/Button").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("UI/SettingsPanel/Navigation/Jobs/ScrollView/Viewport/Content/Job1").GetComponent<Button>().onClick.Invoke();
            GameObject.Find("UI/SettingsPanel/Navigation/Jobs/ScrollView/Viewport/Content/Job1").GetComponent<Image>().enabled = true;

            GameObject.Find("UI").transform.Find("ShowJobList").gameObject.SetActive(false);
      }
}
