/*
 * Runs the pickup and delivery zone for the player's truck. A collider counts only if it has a
 * "Player"-tagged parent and an RCC_CarControllerV3 somewhere above it. On entry, the zone hides
 * the truck's guide arrow. If the zone is the job's destination and the trailer is attached, it
 * also opens the Autopark panel and wires its button to JobFunctions.AutoPark(true). On exit, the
 * zone either points the arrow back at the trailer or closes the panel.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class DeliverArea : MonoBehaviour
{

    void OnTriggerEnter(Collider collider)
    {

        // Checking the parent first avoids a null reference when a root-level collider enters.
        if (collider.transform.parent && collider.transform.parent.tag == "Player" && collider.transform.GetComponentInParent<RCC_CarControllerV3>() != null)
        {



            GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(false);
            // The zone's GameObject name is matched against Prefs.Job.To, so the zone must be
            // named exactly as the job's destination; a JobID of 0 means no active job.
            if (Prefs.Job.JobID != 0 && Prefs.Job.To == name && Prefs.IsTrailerContacted)
            {
                GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(true);
                GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>().ShowParkUi("button");
                GameObject.Find("UI").transform.Find("Autopark").GetComponent<Animation>().Play();
                // Clearing listeners before adding one stops repeated entries from stacking
                // several AutoPark calls on a single click.
                GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.RemoveAllListeners();
                GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.AddListener(() =>
               {
                   GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>().AutoPark(true);
               });
            }
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.transform.parent && collider.transform.parent.tag == "Player" && collider.transform.GetComponentInParent<RCC_CarControllerV3>() != null)
        {



            // Leaving the pickup zone before the trailer is attached makes the arrow sit on the
            // truck's "Chassis/Head" and point at the "Trailer"-tagged object.
            if (Prefs.Job.JobID!=0 && !Prefs.IsTrailerContacted && Prefs.Job.From == name)
            {
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<LookatTarget>().SetTarget(GameObject.FindWithTag("Trailer").transform);
                GameObject.Find("Truck").transform.Find("Arrow").GetComponent<UnityStandardAssets.Utility.FollowTarget>().target = collider.transform.GetComponentInParent<RCC_CarControllerV3>().transform.Find("Chassis/Head");
                GameObject.Find("Truck").transform.Find("Arrow").gameObject.SetActive(true);
            }
            else if (Prefs.Job.JobID != 0 && Prefs.IsTrailerContacted)
            {
                GameObject.Find("UI").transform.Find("Autopark").gameObject.SetActive(false);
                GameObject.Find("UI").transform.Find("Autopark/Bg/Button").GetComponent<Button>().onClick.RemoveAllListeners();
            }
        }
    }
}
