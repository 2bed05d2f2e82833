/*
 * Covers weather, map streaming, tunnels and the day cycle in the Game scene. Tests move the
 * truck, press UI buttons or skip time with Run. They then read the RainScript, the TOD_Sky sky,
 * RenderSettings and the post-processing profile. Long waits let the weather and exposure ramps
 * run to their end.
 */
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void RainComesWithWipersAndLightningThenGoes()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "click UI/OtherButtons/More", "click UI/OtherButtons/Wiper");
        // Found through the Transform because GameObject.Find skips inactive objects, and the Rain
        // object is inactive once the rain ends.
        var rain = GameObject.Find("Assets").transform.Find("Rain").GetComponent<RainScript>();
        var sky = GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        var flash = rain.transform.Find("Ligtning").GetComponent<Light>();
        float brightness = sky.Atmosphere.Brightness, fog = RenderSettings.fogEndDistance;
        Run("wait 100");
        bool struck = false;
        // Checks every 30 frames, at most 40 times, and stops at the first frame with the
        // lightning light on.
        for (int i = 0; i < 40 && !struck; i++) { Run("frames 30"); struck = flash.enabled; }
        Assert.True(struck);
        Assert.InRange(rain.RainIntensity, 0.5f, 1f);
        // Sky fogginess follows rain intensity exactly, and the fog end distance gets shorter.
        Assert.Equal(rain.RainIntensity, sky.Atmosphere.Fogginess);
        Assert.True(RenderSettings.fogEndDistance < fog);
        Assert.StartsWith("Thunder", flash.GetComponent<AudioSource>().clip.name);
        var wiperSound = GameObject.Find("Assets/Weather").GetComponent<AudioSource>();
        Assert.True(Shown("Truck/Renault/Chassis/Head/Interior/Wiper/Wiper1") && Shown("Truck/Renault/Chassis/Head/Interior/Wiper/Rain"));
        // The first wiper press plays the sound at pitch 0.7, the second raises it to 1, and the
        // third stops the wipers.
        Assert.Equal((true, 0.7f), (wiperSound.isPlaying, wiperSound.pitch));
        Run("click UI/OtherButtons/Wiper", "wait 1.1");
        Assert.Equal((true, 1f), (wiperSound.isPlaying, wiperSound.pitch));
        Run("click UI/OtherButtons/Wiper", "wait 1.1");
        Assert.False(Shown("Truck/Renault/Chassis/Head/Interior/Wiper/Wiper1") || wiperSound.isPlaying);

        Run("wait 100");
        // After another 100 seconds the rain has ended, the sky brightness and fog distance are
        // back to their start values, and cloud coverage is 0.5.
        Assert.Equal(0, rain.RainIntensity);
        Assert.False(Shown("Assets/Rain") || Shown("Assets/Sky Dome/Lightning") || Shown("Truck/Renault/Chassis/Head/Interior/Wiper/Rain"));
        Assert.Equal((brightness, 0.5f, fog), (sky.Atmosphere.Brightness, sky.Clouds.Coverage, RenderSettings.fogEndDistance));
    }

    [Fact]
    public void MapAreasOpenOnEnterCloseOnLeaveAndIgnoreASecondEnter()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 1");
        Assert.True(Shown("Map/Cities/Berlin/BerlinRepair/Jobs"));
        Assert.False(Shown("Map/Highway") || Shown("Map/Cities/Paris"));

        // Set before the manual trigger call, which repeats the enter the area already had at
        // start.
        Prefs.Job.JobID = 3;
        // Calls the trigger handler directly, as a second enter for the Berlin area; its jobs must
        // stay shown.
        EngineHost.Invoke(GameObject.Find("Map/LoadMap/BerlinLoad").GetComponent<LoadMap>(), "OnTriggerEnter",
            GameObject.Find("Truck/Renault/Chassis/Body").GetComponent<Collider>());
        Assert.True(Shown("Map/Cities/Berlin/BerlinRepair/Jobs"));

        // Leaving Berlin for (-300, 0, -300) switches the highway on and Berlin off.
        Run("move Truck/Renault -300 0 -300", "frames 2");
        Assert.True(Shown("Map/Highway"));
        Assert.False(Shown("Map/Cities/Berlin"));
        Run("move Truck/Renault -1000 0 0", "frames 2");
        Assert.True(Shown("Map/Cities/Paris"));
        // Paris opens without its repair jobs, and the highway closes again.
        Assert.False(Shown("Map/Cities/Paris/ParisRepair/Jobs") || Shown("Map/Highway"));
    }

    [Fact]
    public void TunnelStopsTheRainAndTheGroundNearTheTruckTakesItsSplat()
    {
        GameHost.Setup(null, 1);
        Run("scene Game", "wait 1");
        var ground = GameObject.Find("Map/Cities/Berlin/Road").GetComponent<MeshRenderer>();
        // At the start the ground uses Road in its first slot and Grass in its second.
        Assert.Equal(new[] { "Road", "Grass" }, ground.sharedMaterials.Select(m => m.name));
        var rain = GameObject.Find("Assets").transform.Find("Rain").GetComponent<RainScript>();

        // Inside the tunnel at (-500, 0, -106) the rain script is off and the first slot turns to
        // Grass as well.
        Run("move Truck/Renault -500 0 -106", "frames 3");
        Assert.False(rain.enabled);
        Assert.Equal(new[] { "Grass", "Grass" }, ground.sharedMaterials.Select(m => m.name));
        Run("move Truck/Renault -500 0 -300", "frames 2");
        Assert.True(rain.enabled);
    }

    [Fact]
    public void NightSwitchesTheSunAndBloomOffAndDayRampsTheExposureBack()
    {
        GameHost.Setup(null, 1);
        string next = "click UI/SettingsPanel/Settings/Time/Next";
        Run("scene Game", "wait 1", "click UI/Pause", "click UI/SettingsPanel/Header/Settings",
            "toggle UI/SettingsPanel/Settings/ImageEffects/On on", "toggle UI/SettingsPanel/Settings/Bloom/On on");
        // Seven presses of Next plus ten seconds of driving bring the clock to 19:0x.
        Run(Enumerable.Repeat(next, 7).Append("click UI/SettingsPanel/Header/Resume").Append("wait 10").ToArray());
        var sky = GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>();
        var profile = Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>().profile;
        Assert.StartsWith("active, text \"19:0", Show("UI/DashBoard/BottomBg/Hour"));
        Assert.False(sky.Components.LightSource.enabled || profile.bloom.enabled);
        // At night the sun and bloom are off, reflections drop to 0.25 and post exposure rises to
        // 1.5.
        Assert.Equal((0.25f, 1.5f), (RenderSettings.reflectionIntensity, profile.colorGrading.settings.basic.postExposure));

        // Eleven more presses bring daytime back; the sun and bloom return while exposure is still
        // between 0.1 and 1.4.
        Run(new[] { "click UI/Pause" }.Concat(Enumerable.Repeat(next, 11)).Append("click UI/SettingsPanel/Header/Resume").Append("wait 10").ToArray());
        Assert.True(sky.Components.LightSource.enabled && profile.bloom.enabled);
        Assert.InRange(profile.colorGrading.settings.basic.postExposure, 0.1f, 1.4f);
        Run("wait 60");
        // After another 60 seconds the ramp has finished at reflection 1 and exposure 0.
        Assert.Equal((1f, 0f), (RenderSettings.reflectionIntensity, profile.colorGrading.settings.basic.postExposure));
    }

    [Fact]
    public void AStartFromANightSaveHasTheSunOff()
    {
        GameHost.Setup(null, 1);
        // The saved time is 20:00, so the scene starts at night.
        Prefs.Time = new System.DateTime(2024, 1, 1, 20, 0, 0).Ticks;
        Run("scene Game", "wait 1");
        Assert.False(GameObject.Find("Assets/Sky Dome").GetComponent<TOD_Sky>().Components.LightSource.enabled);
    }

    [Fact]
    public void WipersStopAtSpeedZeroAfterTwoQuickPresses()
    {
        GameHost.Setup(null, 1);
        // Two quick presses step the wipers through two speeds; the third press after the waits
        // brings them to a stop with no sound.
        Run("scene Game", "click UI/OtherButtons/More", "click UI/OtherButtons/Wiper", "click UI/OtherButtons/Wiper", "wait 2",
            "click UI/OtherButtons/Wiper", "wait 2");
        Assert.False(Shown("Truck/Renault/Chassis/Head/Interior/Wiper/Wiper1") || GameObject.Find("Assets/Weather").GetComponent<AudioSource>().isPlaying);
    }
}
