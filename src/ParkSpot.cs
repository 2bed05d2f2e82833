/*
 * Scores how well a trailer sits in this parking spot. A trailer entering sets entered, and while
 * it stays, the spot compares its yaw with the spot's. Roughly opposite headings turn distance
 * into slider progress, which finishes the job at 95%. Other headings show the "wrong" panel, and
 * lastMenu ensures ShowParkUi runs only when the panel changes.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ParkSpot : MonoBehaviour
{
    Slider slider;
    JobFunctions jf;
    bool entered;
    string lastMenu;
    float perc;

    void Start()
    {
        slider = GameObject.Find("UI").transform.Find("Autopark/Bg/Slider").GetComponent<Slider>();
        jf = GameObject.Find("UI").transform.Find("JobDone").GetComponent<JobFunctions>();
        slider.value = .1f;
    }


    void OnTriggerEnter(Collider c)
    {
        if (c.transform.parent && c.transform.parent.tag == "Trailer")
        {
            entered = true;

        }
    }
    void OnTriggerExit(Collider c)
    {
        if (c.transform.parent && c.transform.parent.tag == "Trailer")
        {
            entered = false;
            jf.ShowParkUi("buton");
            lastMenu = string.Empty;
        }
    }

    void OnTriggerStay(Collider c)
    {

        if (entered)
        {
            if (c.transform.parent && c.transform.parent.tag == "Trailer")
            {
                float angle = Mathf.DeltaAngle(transform.rotation.eulerAngles.y, c.transform.rotation.eulerAngles.y);

                // DeltaAngle returns −180..180, so the absolute value gives 0..180. Above 120° the
                // trailer faces roughly against the spot's rotation.
                if (angle < 0)
                    angle = angle * -1;
                string menu = "buton";
                if (angle > 120)
                {
                    float dist = (c.transform.position - transform.position).sqrMagnitude;
                    // This uses squared distance: sqrMagnitude 34 gives 80% (slider 0.8), 8.5 or
                    // less reaches 95%, and values above 170 go negative.
                    perc = 100 - dist / 170f * 100;
                    menu = "slider";
                    slider.value = perc / 100f;
                    if (perc >= 95)
                    {
                        slider.value = 1f;
                        // Clearing entered makes later stay events do nothing, so AutoPark(false)
                        // runs once unless the trailer leaves and re-enters.
                        entered = false;
                        jf.AutoPark(false);
                        return;
                    }
                }
                else
                {
                    menu = "wrong";
                }
                if (menu != lastMenu)
                {
                    jf.ShowParkUi(menu);
                    lastMenu = menu;
                }
            }
        }
    }
}
