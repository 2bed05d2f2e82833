// Menu popup script for the pause menu: mutes game audio while open
// and brings time scale back smoothly when closed

using System.Collections;
using UnityEngine;

public partial class MenuEnable : MonoBehaviour 
{
	public AudioClip song;
	public GameObject MenuNav;

	public void Enabled ()
	{
		// Sets Camera to stop spinning, silences all audio
		Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.orbit = false;
		// Every AudioSource in the scene is muted, including any left over from a previous
		// opening; Disabled unmutes all of them again, so per-source mute states are not kept.
		var sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource source in sources) {
			source.mute = true;
		}
		
		// Creates new audio source to play the menu song
		var mainMenu = gameObject.AddComponent<AudioSource>();
		mainMenu.clip = song;
		mainMenu.volume = 0.7f;
		mainMenu.loop = true;
		mainMenu.Play();

		// Brings menus navigation with animation
		MenuNav.SetActive(true);

	}

    public void Disabled ()
	{
        // When the object is inactive, StartCoroutine would fail, so the early return keeps audio
        // and time untouched during the first setup.
        if (!gameObject.activeInHierarchy) // For first setup
        {
            return;
        }

        // Sets camera back to default and brings back audio
        Camera.main.GetComponent<VehicleCameraController>().mouseOrbit.orbit = true;
		var sources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource source in sources) {
			source.mute = false;
		}

        // Trigger resume & fix Time.timescale changes
        Time.timeScale = 0.02f;
        Time.fixedDeltaTime = 0.0004f;
        StartCoroutine(FadeTimeScale());

        // Destroys audio component from this object
		Destroy(gameObject.GetComponent<AudioSource>());

		// Hides menu navigation
		MenuNav.SetActive(false);
	}


	IEnumerator FadeTimeScale() // Fixing time scale back-and-forth issue
	{
		while (Time.timeScale < 1.0f)
		{
			// Each step adds 0.04 to scale and 0.0008 to fixedDeltaTime, keeping the same 0.02
			// ratio; from 0.02 it takes 25 steps, about 0.75 real seconds.
			Time.timeScale += 0.04f;
			Time.fixedDeltaTime += 0.0008f;
			// WaitForSeconds uses scaled time, so the real delay shrinks as the scale rises.
			yield return new WaitForSeconds(0.03f);
		}

        // The loop overshoots 1.0 slightly, so both values are set exactly at the end.
        Time.fixedDeltaTime = RCC_Settings.Instance.fixedTimeStep;
        Time.timeScale = 1.0f;
        yield break;
	}


}
