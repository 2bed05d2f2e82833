/*
 * Settings tests reach the pause panel through Pause and toggle its controls. They check the
 * frozen and resumed time and audio, the shadow, quality and resolution settings applied to the
 * scene, Screen and Prefs, and that quitting saves the position and returns to the menu.
 */
using UnityEngine;
using Xunit;

public class SettingsTests
{
    /// <summary>
    /// Loads the scene, waits 3 seconds, pauses and opens the named header tab.
    /// </summary>
    static void Pause(string tab) { Run("scene Game", "wait 3", "click UI/Pause", "click UI/SettingsPanel/Header/" + tab); }

    [Fact]
    public void PauseFreezesTheGameASettingTakesEffectAndClosingResumes()
    {
        GameHost.Setup(null, 1);
        Pause("Settings");
        var weather = GameObject.Find("Assets/Weather").GetComponent<AudioSource>();
        Assert.Equal(0f, Time.timeScale);
        // While paused the weather audio is muted and the pause button plays its sound.
        Assert.True(weather.mute);
        Assert.True(GameObject.Find("UI/Pause").GetComponent<AudioSource>().isPlaying);
        Assert.Equal("active, on", Show("UI/SettingsPanel/Settings/Shadows/On"));
        // Switching shadows Off must set the sky light to no shadows and store "Off".
        Run("toggle UI/SettingsPanel/Settings/Shadows/Off on");
        Assert.Equal(LightShadows.None, GameObject.Find("Assets/Sky Dome/Light").GetComponent<Light>().shadows);
        Assert.Equal("Off", Prefs.Shadows);
        Run("click UI/SettingsPanel/Header/Resume", "wait 5");
        // Resume must give back timeScale 1 and fixedDeltaTime 0.02, unmute the weather and remove
        // the pause button's AudioSource.
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
        Assert.False(weather.mute);
        Assert.Null(GameObject.Find("UI/Pause").GetComponent<AudioSource>());
    }

    [Fact]
    public void QuitSavesAndReturnsToTheMenuWithTheSavedTruck()
    {
        GameHost.Setup(null, 1);
        Pause("Navigation");
        // Quitting stores the truck's last position and loads the menu, which shows a Renault
        // clone and no settings panel.
        Run("move Truck/Renault 100 0 50", "click UI/SettingsPanel/Header/Quit");
        Assert.Equal(new Vector3(100, 0, 50), Prefs.LastPosition);
        Assert.NotNull(GameObject.Find("Bg/Renault(Clone)"));
        Assert.Null(GameObject.Find("UI/SettingsPanel"));
    }

    // Low drops the truck's specular and puts traffic cars and roads on cheap shaders; Medium differs from High only in level.
    [Theory]
    [InlineData("Low", 0, true, "Legacy Shaders/Diffuse", "Mobile/Diffuse")]
    [InlineData("High", 6, false, "Standard", "Standard (Specular setup)")]
    public void QualityPresetsSetTheLevelAndTheShaders(string quality, int level, bool specularOff, string carShader, string roadShader)
    {
        GameHost.Setup(null, 1);
        // Prefs.Quality starts at the other preset, so toggling to the case's preset is a real
        // change.
        Prefs.Quality = quality == "High" ? "Low" : "High";
        Pause("Settings");
        Run("toggle UI/SettingsPanel/Settings/Graphics/" + quality + " on");
        Material body = GameObject.Find("Truck/Renault/Chassis/Body").GetComponent<MeshRenderer>().sharedMaterial;
        Assert.Equal(level, QualitySettings.GetQualityLevel());
        Assert.Equal("Standard (Specular setup)", body.shader.name);
        // The body shader stays Standard (Specular setup) for both presets; Low turns specular
        // highlights off through both the keyword and the float set to 0.
        Assert.Equal(specularOff, body.IsKeywordEnabled("_SPECULARHIGHLIGHTS_OFF"));
        Assert.Equal(specularOff ? 0 : 1, body.GetFloat("_SpecularHighlights"));
        Assert.Equal(carShader, GameObject.Find("TrafficCarsContainer/Car1/Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader.name);
        // Truck1's chassis stays on Standard for both presets, unlike Car1's.
        Assert.Equal("Standard", GameObject.Find("TrafficCarsContainer/Truck1/Chassis").GetComponent<MeshRenderer>().sharedMaterials[0].shader.name);
        Assert.Equal(roadShader, GameObject.Find("Assets/Weather").GetComponent<WeatherTs>().RoadMaterials[0].shader.name);
        Assert.Equal(quality, Prefs.Quality);
    }

    // The stored native size is divided by the factor and always turned landscape; orbit speeds grow by the same factor.
    [Theory]
    [InlineData("75", 1920, 1080, 1.5f, 1280, 720)]
    [InlineData("50", 1080, 1920, 2f, 960, 540)]
    public void ResolutionDividesTheNativeSizeAndKeepsItLandscape(string toggle, int width, int height, float res, int w, int h)
    {
        GameHost.Setup(null, 1);
        // The native size is stored in PlayerPrefs as width and height.
        PlayerPrefs.SetInt("width", width);
        PlayerPrefs.SetInt("height", height);
        Prefs.Resolution = 1;
        Pause("Settings");
        // Traced: toggle 75 uses factor 1.5, so 1920x1080 becomes 1280x720. Toggle 50 uses factor
        // 2, so portrait 1080x1920 becomes 540x960 and is turned into 960x540.
        Run("toggle UI/SettingsPanel/Settings/Resolution/" + toggle + " on");
        Assert.Equal((w, h), (Screen.width, Screen.height));
        Assert.Equal(res, Prefs.Resolution);
        // Orbit speed is 5 times the factor: 7.5 for 1.5 and 10 for 2.
        Assert.Equal(5f * res, Camera.main.GetComponent<VehicleCameraController>().mouseOrbit._horizontalSpeed);
    }
}
