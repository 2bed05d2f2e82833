/*
 * Applies one settings-menu choice per UI control. Each control's Button key picks a case in
 * OnClicked, which reads the control's own Toggle or Slider. The case then changes scene objects
 * found by tag, hierarchy path or type, and most cases also record the choice in Prefs. SetQuality
 * is static and runs on its own: it sets the Unity quality level, swaps shaders on the player car,
 * traffic cars, trailers and road materials, and stores the level name.
 */
using UnityEngine;

using UnityEngine.UI;
using DigitalRuby.RainMaker;

public partial class SettingMenuButtons : MonoBehaviour {
	/// <summary>
	/// Key compared against the case labels in OnClicked; a value that matches no label makes
	/// OnClicked do nothing.
	/// </summary>
	public string Button;
	/// <summary>
	/// While false, OnClicked returns before reading the control, so no setting is applied or
	/// saved.
	/// </summary>
	public bool triggerChange = true;

	/// <summary>
	/// Each case gets its target when it runs (FindWithTag, Find, FindObjectOfType), so the named
	/// objects must exist in the scene at click time.
	/// </summary>
	public void OnClicked() {
		if (!triggerChange) return;

		// Toggle cases act only when their toggle is on; switching a toggle off applies nothing.
		// Slider cases apply on every call.
		switch (Button) {
			// The three quality cases pass their own key straight to SetQuality, which compares
			// against the same strings.
			case "QualityLow":
				if (GetComponent<Toggle>().isOn) 
					SetQuality("QualityLow");
				break;
			case "QualityMedium":
				if (GetComponent<Toggle>().isOn)
					SetQuality("QualityMedium");
				break;
			case "QualityHigh":
				if (GetComponent<Toggle>().isOn) 
					SetQuality("QualityHigh");
				break;
			// The argument falls as the label number rises: Res50 passes 2, Res75 passes 1.5 and
			// Res100 passes 1, all to Init on the camera tagged MainCamera.
			case "Res50":
				if (GetComponent<Toggle>().isOn)
					GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(2f);
				break;
			case "Res75":
				if (GetComponent<Toggle>().isOn)
					GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(1.5f);
				break;
			case "Res100":
				if (GetComponent<Toggle>().isOn)
					GameObject.FindWithTag("MainCamera").GetComponent<Init>().SetResolution(1);
				break;
			// The slider value is applied to the global listener volume at once and also saved, so
			// both stay equal.
			case "Sound":
				AudioListener.volume = GetComponent<Slider>().value;
				Prefs.Audio = GetComponent<Slider>().value;
				break;
			// The two shadow cases act on the light at "Assets/Sky Dome/Light"; "On" uses hard
			// shadows, never soft.
			case "ShadowOff":
				if (GetComponent<Toggle>().isOn) {
					GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows = LightShadows.None;
					Prefs.Shadows = "Off";
				}
				break;
			case "ShadowOn":
				if (GetComponent<Toggle>().isOn) {
					GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows = LightShadows.Hard;
					Prefs.Shadows = "On";
				}
				break;
			// Color and bloom cases write the Prefs flag first and only then call _setPostEffects
			// on the main camera's Init.
			case "ColorOn":
				if (GetComponent<Toggle>().isOn) {
					Prefs.ColorGrading = true;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}
				break;
			case "ColorOff":
				if (GetComponent<Toggle>().isOn) {
					Prefs.ColorGrading = false;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}
				break;
			case "BloomOn":
				if (GetComponent<Toggle>().isOn) {
					Prefs.Bloom = true;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}
				break;
			case "BloomOff":
				if (GetComponent<Toggle>().isOn) {
					Prefs.Bloom = false;
					Camera.main.GetComponent<Init>()._setPostEffects();
				}
				break;
			// Controller indices follow Button 0, Tilt 1, Steer 2, which is not the order of the
			// cases here.
			case "ControllerButton":
				if (GetComponent<Toggle>().isOn) {
					GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(0);
				}
				break;
			case "ControllerSteer":
				if (GetComponent<Toggle>().isOn) {
					GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(2);
				}
				break;
			case "ControllerTilt":
				if (GetComponent<Toggle>().isOn) {
					GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().ChangeController(1);
				}
				break;
			// Sensitivity goes to RCC_MobileButtons and Prefs; then SetChanges runs on the wheel
			// found at "SteeeringWheel/Steering Wheel", a path that must match the hierarchy names
			// exactly.
			case "Sensitivity":
				GameObject.Find("UI/Controls").GetComponent<RCC_MobileButtons>().sensitivity = GetComponent<Slider>().value;
				Prefs.Sensitivity = GetComponent<Slider>().value;
				GameObject.Find("UI/Controls").transform.Find("SteeeringWheel/Steering Wheel").GetComponent<SteeringWheel>().SetChanges();
				break;
			// Gear changes reach only the first RCC_CarControllerV3 found. Automatic shows the
			// "Gear" child of UI/Controls and hides "ManualGear"; the manual case does the
			// reverse.
			case "GearAutomatic":
				if (GetComponent<Toggle>().isOn) {
					Prefs.Gear = "Auto";
					FindObjectOfType<RCC_CarControllerV3>().automaticGear = true;
					GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(true);
					GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(false);
				}
				break;
			case "GearManual":
				if (GetComponent<Toggle>().isOn) {
					Prefs.Gear = "Manual";
					FindObjectOfType<RCC_CarControllerV3>().automaticGear = false;
					GameObject.Find("UI/Controls").transform.Find("Gear").gameObject.SetActive(false);
					GameObject.Find("UI/Controls").transform.Find("ManualGear").gameObject.SetActive(true);
				}
				break;
			// Each call moves the sky cycle forward by one hour; any wrap past the end of the day
			// is left to TOD_Sky.
			case "Time":
				GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>().Cycle.Hour++;
				break;
		}
	}

	/// <summary>
	/// Only the three exact keys do anything; any other string leaves quality, shaders and Prefs
	/// unchanged. The levels set are 0, 3 and 6, which are indices into the project's quality list.
	/// </summary>
	public static void SetQuality(string quality) {
		if (quality == "QualityLow") {
			QualitySettings.SetQualityLevel(0);
			// At every level the player car's Body and Head get "Standard (Specular setup)". Low
			// turns specular highlights off with both the keyword and the float; Medium and High
			// turn them back on. These are shared materials, so every renderer using them changes
			// too.
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.EnableKeyword("_SPECULARHIGHLIGHTS_OFF");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0);
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 0);

            // Low splits traffic by type: non-trucks get "Legacy Shaders/Diffuse" and trucks get
            // "Standard". The first material of a car's trailer and of each of its Chassis
            // children also gets the legacy shader.
            foreach (TSSimpleCar2 car in FindObjectsOfType<TSSimpleCar2>())
            {
                if (!car.IsTruck)
                {
                    car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
                }
                else
                {
                    car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
                }
                if (car.hasTrailer)
                {
                    car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
                    if (car.trailer.transform.Find("Chassis").childCount > 0)
                        foreach (Transform child in car.trailer.transform.Find("Chassis").transform)
                            child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Legacy Shaders/Diffuse");
                }
            }

			// The first object tagged Trailer gets "Mobile/Diffuse" on its Chassis/Body and on
			// each child that has a MeshRenderer; children without one are skipped.
			if (GameObject.FindGameObjectWithTag("Trailer")) {
				GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Mobile/Diffuse");
				if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
					foreach (Transform child in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").transform)
						if (child.GetComponent<MeshRenderer>()) 
							child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Mobile/Diffuse");
			}
			// Road materials listed by WeatherTs on "Assets/Weather" get "Mobile/Diffuse" at Low
			// and "Standard (Specular setup)" at Medium and High.
			foreach (Material mat in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials) {
				mat.shader = Shader.Find("Mobile/Diffuse");
			}
			// Prefs stores the short name ("Low"), not the "QualityLow" key passed in.
			Prefs.Quality = "Low";
		} else if (quality == "QualityMedium") {
			// Medium uses level 3, and all traffic cars get "Standard" whether or not they are
			// trucks.
			QualitySettings.SetQualityLevel(3);
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
            
			foreach (TSSimpleCar2 car in FindObjectsOfType<TSSimpleCar2>()) {
                car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				if (car.hasTrailer) {
					car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (car.trailer.transform.Find("Chassis").childCount > 0)
						foreach (Transform child in car.trailer.transform.Find("Chassis").transform)
							child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				}
			}
			// The tagged trailer goes back to "Standard" so that it looks the same as the traffic
			// trailers.
			if (GameObject.FindGameObjectWithTag("Trailer")) {
				GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
					foreach (Transform child in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").transform)
						if (child.GetComponent<MeshRenderer>()) 
							child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
			}
			foreach (Material mat in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials) {
				mat.shader = Shader.Find("Standard (Specular setup)");
			}
			Prefs.Quality = "Medium";
		} else if (quality == "QualityHigh") {
            // High alone checks for a player car and returns before changing the quality level, so
            // nothing changes and nothing is saved when none exists. Low and Medium make no such
            // check.
            if (!FindObjectOfType<RCC_CarControllerV3>())
                return;
            // Apart from using level 6, High sets the same shaders and highlight settings as
            // Medium.
            QualitySettings.SetQualityLevel(6);
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.shader = Shader.Find("Standard (Specular setup)");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.DisableKeyword("_SPECULARHIGHLIGHTS_OFF");
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
			FindObjectOfType<RCC_CarControllerV3>().transform.Find("Chassis/Head").GetComponent<MeshRenderer>().sharedMaterial.SetFloat("_SpecularHighlights", 1);
            
			// High updates the tagged trailer before the traffic cars; each step writes to its own
			// materials.
			if (GameObject.FindGameObjectWithTag("Trailer")) {
				GameObject.FindGameObjectWithTag("Trailer").transform.Find("Chassis/Body").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				if (GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").childCount > 0)
					foreach (Transform child in GameObject.FindWithTag("Trailer").transform.Find("Chassis/Body").transform)
						if (child.GetComponent<MeshRenderer>()) 
							child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
			}
			foreach (TSSimpleCar2 car in FindObjectsOfType<TSSimpleCar2>()) {
                car.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				if (car.hasTrailer) {
					car.trailer.transform.Find("Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
					if (car.trailer.transform.Find("Chassis").childCount > 0)
						foreach (Transform child in car.trailer.transform.Find("Chassis").transform)
							child.GetComponent<MeshRenderer>().sharedMaterials[0].shader = Shader.Find("Standard");
				}
			}
			foreach (Material mat in GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials) {
				mat.shader = Shader.Find("Standard (Specular setup)");
			}
			// Saved as "High"; any code that reads Prefs.Quality must compare against these short
			// names.
			Prefs.Quality = "High";
		}
	}
}
