/*
 * Runs a timed rain cycle and drives a car's windscreen wipers. A coroutine ticks once a second,
 * starts rain after rainMinute minutes, and starts the fade-out after duration minutes, rolling
 * new values for the next cycle. Update eases currentIntensity toward its target and passes it to
 * SetRain, which maps it onto sky, fog, road materials and raindrop alpha as offsets from sky
 * values captured in Awake. The coroutine also applies wiperSpeed, and it uses the wiper objects
 * that SetWipers looks up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class WeatherTs : MonoBehaviour
{
    public Material[] RoadMaterials;
    /// <summary>
    /// The rain delay and duration ranges are in minutes of coroutine ticks; wiperSpeed is 0 for
    /// off, 1 for slow and 2 for fast, and is read once each tick.
    /// </summary>
    public float rainMinuteMin, rainMinuteMax, durationMin, durationMax;
    public int wiperSpeed;

    TOD_Sky sky;
    DigitalRuby.RainMaker.RainScript rainParticle;
    Ligtning ligtning;
    /// <summary>
    /// Baseline sky and fog values taken before any rain; SetRain offsets from these, so a value of
    /// 0 restores them.
    /// </summary>
    float orjCoverage, orjAttenuation, orjBrightness, orjCloudBrightness, orjFog;
    /// <summary>
    /// timer counts one-second ticks since the last rain start or stop, and minutes is timer
    /// divided by 60.
    /// </summary>
    float rainMinute, duration, intensity, currentIntensity, timer, minutes;
    bool startRain, stopRain, isWiperSlow, isWiperFast;
    Transform wipers;
    Material rainDrops;
    WiperAnim wiper1, wiper2;
    Animator wiper1Animator, wiper2Animator;
    /// <summary>
    /// One cached wait object is reused on every loop so none is allocated per tick.
    /// </summary>
    WaitForSeconds shortWait = new WaitForSeconds(1f);

    private void Awake()
    {
        sky = GameObject.Find("Assets/Sky Dome")
            .GetComponent<TOD_Sky>();
        rainParticle = GameObject.Find("Assets")
            .transform
            .Find("Rain")
            .GetComponent<DigitalRuby.RainMaker.RainScript>();
        ligtning = rainParticle.transform.Find("Ligtning")
            .GetComponent<Ligtning>();

        orjCoverage = sky.Clouds.Coverage;
        orjAttenuation = sky.Clouds.Attenuation;
        orjBrightness = sky.Atmosphere.Brightness;
        orjCloudBrightness = sky.Clouds.Brightness;
        orjFog = RenderSettings.fogEndDistance;

        // Sets the road materials to their dry gloss and occlusion, the values SetRain uses at
        // zero intensity.
        foreach (Material material in RoadMaterials)
        {
            material.SetFloat("_GlossMapScale", 0.7f);
            material.SetFloat("_OcclusionStrength", 0.5f);
        }

        rainMinute = Random.Range(rainMinuteMin, rainMinuteMax);
        duration = Random.Range(durationMin, durationMax);

        // Target rain strength for this cycle, between 0.6 and 1.
        intensity = Random.Range(0.6f, 1f);

        StartCoroutine(UpdateWeather());
    }

    private void Start()
    {
        SetWipers();
    }

    public void SetWipers()
    {
        wipers = FindObjectOfType<RCC_CarControllerV3>()
            .transform.Find("Chassis/Head/Interior/Wiper");
        rainDrops = wipers.Find("Rain")
            .GetComponent<MeshRenderer>()
            .sharedMaterial;
        wiper1 = wipers.Find("Wiper1")
            .GetComponent<WiperAnim>();
        wiper2 = wipers.Find("Wiper2")
            .GetComponent<WiperAnim>();
        wiper1Animator = wipers.Find("Wiper1")
            .GetComponent<Animator>();
        wiper2Animator = wipers.Find("Wiper2")
            .GetComponent<Animator>();
    }

    private void Update()
    {
        if (startRain && currentIntensity != intensity)
        {
            // An exponential ease: each frame closes deltaTime*0.1 of the remaining gap, e.g. at
            // 60 fps from 0 toward 0.8 the first step is about 0.0013.
            currentIntensity = Mathf.Lerp(
                currentIntensity, intensity,
                Time.deltaTime * 0.1f);
            SetRain(currentIntensity);
            if (currentIntensity == intensity)
            {
                startRain = false;
            }
        }

        if (stopRain && currentIntensity != 0f)
        {
            currentIntensity = Mathf.Lerp(
                currentIntensity, 0f,
                Time.deltaTime * 0.1f);
            SetRain(currentIntensity);
            // The fade-out only approaches zero, so below 0.05 it snaps to 0 to run SetRain's
            // cleanup branch.
            if (currentIntensity <= 0.05f)
            {
                currentIntensity = 0f;
                SetRain(0.0f);
                stopRain = false;
            }
        }
    }

    private IEnumerator UpdateWeather()
    {
        while (true)
        {
            timer++;
            minutes = timer / 60f;
            // Example: with rainMinute 3.5, rain starts on tick 210, because 210/60 = 3.5; timer
            // resets so duration is measured from this start.
            if (!startRain && rainMinute <= minutes)
            {
                startRain = true;
                stopRain = false;
                timer = 0.0f;
                minutes = 0.0f;
                rainParticle.gameObject.SetActive(true);
                ligtning.gameObject.SetActive(true);
                sky.transform.Find("Lightning")
                    .gameObject.SetActive(true);
                wipers.transform.Find("Rain")
                    .gameObject.SetActive(true);
                wipers.transform.Find("Rain2")
                    .gameObject.SetActive(true);
            }

            // Starts the fade-out in Update and rolls the next delay, duration and intensity; the
            // timer is reset again, so the next delay counts from here.
            if (startRain && !stopRain && duration <= minutes)
            {
                stopRain = true;
                startRain = false;
                timer = 0.0f;
                minutes = 0.0f;
                rainMinute = Random.Range(rainMinuteMin, rainMinuteMax);
                duration = Random.Range(durationMin, durationMax);
                intensity = Random.Range(0.6f, 1f);
            }

            // The isWiperSlow and isWiperFast flags make each speed change apply only once; the
            // animator speed and audio pitch share the same factor, 0.7 slow and 1 fast.
            if (!isWiperSlow && wiperSpeed == 1)
            {
                wipers.Find("Wiper1")
                    .gameObject.SetActive(true);
                wipers.Find("Wiper2")
                    .gameObject.SetActive(true);
                isWiperSlow = true;
                isWiperFast = false;
                wiper1Animator.speed = 0.7f;
                wiper2Animator.speed = 0.7f;
                GetComponent<AudioSource>()
                    .pitch = 0.7f;
                if (!GetComponent<AudioSource>()
                        .isPlaying)
                {
                    GetComponent<AudioSource>()
                        .Play();
                }
            }

            if (!isWiperFast && wiperSpeed == 2)
            {
                wipers.Find("Wiper1")
                    .gameObject.SetActive(true);
                wipers.Find("Wiper2")
                    .gameObject.SetActive(true);
                isWiperFast = true;
                isWiperSlow = false;
                wiper1Animator.speed = 1f;
                wiper2Animator.speed = 1f;
                GetComponent<AudioSource>()
                    .pitch = 1f;
                if (!GetComponent<AudioSource>()
                        .isPlaying)
                {
                    GetComponent<AudioSource>()
                        .Play();
                }
            }

            // Turning wipers off goes through each WiperAnim's off method and stops the looping
            // sound.
            if ((isWiperSlow || isWiperFast) && wiperSpeed == 0)
            {
                isWiperSlow = false;
                isWiperFast = false;
                wiper2.off();
                wiper1.off();
                GetComponent<AudioSource>()
                    .Stop();
            }

            yield return shortWait;
        }
    }

    /// <summary>
    /// Example at value 1: cloud coverage +0.5, attenuation -0.1, cloud brightness -0.3, atmosphere
    /// brightness -0.5, fog end 600 closer, road gloss 0.9 and occlusion 0.2; Fogginess and
    /// Sharpness take the value directly.
    /// </summary>
    public void SetRain(float value)
    {
        ligtning.rainIntensity = value;
        rainParticle.RainIntensity = value;
        sky.Atmosphere.Fogginess = value;
        sky.Clouds.Coverage = orjCoverage + value * 0.5f;
        sky.Clouds.Attenuation = orjAttenuation - value * 0.1f;
        sky.Clouds.Sharpness = value;
        sky.Clouds.Brightness = orjCloudBrightness - value * 0.3f;
        sky.Atmosphere.Brightness = orjBrightness - value * 0.5f;
        RenderSettings.fogEndDistance = orjFog - value * 600f;
        rainDrops.color = new Color(1f, 1f, 1f, value);

        foreach (Material material in RoadMaterials)
        {
            material.SetFloat("_GlossMapScale", 0.7f + value * 0.2f);
            material.SetFloat("_OcclusionStrength", 0.5f - value * 0.3f);
        }

        // Only an exact zero, as Update sends after snapping, hides the rain, lightning and
        // windscreen drop objects.
        if (value == 0f)
        {
            rainDrops.color = new Color(1f, 1f, 1f, 0.0f);
            rainParticle.gameObject.SetActive(false);
            sky.transform.Find("Lightning")
                .gameObject.SetActive(false);
            ligtning.gameObject.SetActive(false);
            wipers.transform.Find("Rain")
                .gameObject.SetActive(false);
            wipers.transform.Find("Rain2")
                .gameObject.SetActive(false);
        }
    }
}
