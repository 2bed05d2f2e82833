/*
 * Drives random lightning storms from a coroutine that re-arms itself every 0.5 s. Each tick
 * advances lastStrike; when it equals nextStrike and rainIntensity exceeds 0.5, striking turns on
 * for one tick. Update then flickers the light, the sky brightness and two bolt objects while
 * striking lasts. Once striking ends, Update restores them a single time, guarded by isSetFalse.
 * Thunder plays on the first tick of each cycle, more quietly in the AttachTo camera mode.
 */
using System.Collections;
using UnityEngine;

public partial class Ligtning : MonoBehaviour
{
    public AudioClip[] strikeSound;
    public float rainIntensity;

    private Light myLight;
    private GameObject Lightning, Lightning2;
    private TOD_Sky sky;
    private VehicleCameraController cc;
    private bool striking, isSetFalse;
    private float brightness;
    private WaitForSeconds shortWait = new WaitForSeconds(0.5f);

    /// <summary>
    /// This counts ticks against nextStrike. Because nextStrike starts at 0, the first cycle cannot
    /// strike: at tick 2, lastStrike exceeds 1, so it resets and nextStrike is drawn as 15–24.
    /// </summary>
    private float lastStrike = 0f;
    private int nextStrike;
    private AudioSource thunder;

    void Start()
    {
        myLight = GetComponent<Light>();
        Lightning = GameObject.Find("Assets/Sky Dome/Lightning/1");
        Lightning2 = GameObject.Find("Assets/Sky Dome/Lightning/2");
        sky = Object.FindObjectOfType<TOD_Sky>();
        thunder = gameObject.AddComponent<AudioSource>();
        cc = Camera.main.GetComponent<VehicleCameraController>();
    }

    void Update()
    {




        if (striking)
        {
            // Each frame of a strike lights the scene about 90% of the time, shows bolt 1 about
            // 40% and bolt 2 about 30%, which produces the flicker.
            if (Random.value > .1)
            {
                myLight.enabled = true;
                sky.Atmosphere.Brightness = 2f;

            }
            else
            {
                myLight.enabled = false;
                sky.Atmosphere.Brightness = brightness;
            }
            if (Random.value > .6)
            {
                Lightning.SetActive(true);

            }
            else
            {
                Lightning.SetActive(false);
            }
            if (Random.value > .7)
            {
                Lightning2.SetActive(true);
            }
            else
            {
                Lightning2.SetActive(false);
            }

        }
        else if (!isSetFalse)
        {
            isSetFalse = true;
            sky.Atmosphere.Brightness = brightness;
            Lightning.SetActive(false);
            Lightning2.SetActive(false);
            myLight.enabled = false;
        }


    }


    private IEnumerator CountStrike()
    {

        yield return shortWait;
        lastStrike++;
        if (lastStrike == nextStrike)
        {
            if (rainIntensity > .5)
            {
                // The bolt parent is turned to within ±50° of the camera's yaw so the flash lands
                // roughly in view.
                Lightning.transform.parent.rotation = Quaternion.Euler(0, Camera.main.transform.eulerAngles.y + Random.Range(-50f, 50f), 0);
                striking = true;
                // The current brightness is saved before Update pushes it to 2, so the else branch
                // and the reset can restore it.
                brightness = sky.Atmosphere.Brightness;
                isSetFalse = false;
            }
        }
        else
        {
            // The tick after a strike falls here. With nextStrike 20, striking is on at tick 20,
            // off at 21, and the cycle resets at 22.
            striking = false;
        }
        if (lastStrike > (nextStrike + 1f))
        {
            lastStrike = 0f;
            nextStrike = Random.Range(15, 25);
        }
        // Both strikeSound[0] and strikeSound[1] may be read, so the array needs at least two
        // clips.
        if (lastStrike == 1 && !thunder.isPlaying)
        {
            if (Random.value > .5)
            {

                thunder.clip = strikeSound[0];

            }
            else
            {
                thunder.clip = strikeSound[1];
            }

            if (cc.mode == VehicleCameraController.Mode.AttachTo)
            {
                thunder.volume = .2f;
            }
            else
            {
                thunder.volume = 1f;
            }
            thunder.Play();

        }

        // Each pass starts a fresh coroutine and then ends, so the chain continues until
        // StopAllCoroutines runs in OnDisable.
        StartCoroutine(CountStrike());

    }
    private void OnEnable()
    {
        // OnEnable runs before Start, but the first 0.5 s wait means Start has filled sky and
        // thunder before they are used.
        StartCoroutine(CountStrike());
    }
    private void OnDisable()
    {
        isSetFalse = true;
        sky.Atmosphere.Brightness = 1.5f;
        Lightning.SetActive(false);
        Lightning2.SetActive(false);
        myLight.enabled = false;
        StopAllCoroutines();
        striking = false;
    }
}
