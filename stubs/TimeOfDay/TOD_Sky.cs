// Stand-in for Time of Day (TOD_Sky): a clock that advances with game time, with day/night values from the hour.
using System;
using UnityEngine;

public enum TOD_ColorRangeType { HDR, LDR }

public class TOD_CycleParameters
{
    public DateTime DateTime = new DateTime(2000, 1, 1, 12, 0, 0);
    public long Ticks { get { return DateTime.Ticks; } set { DateTime = new DateTime(value); } }
    public float Hour { get { return (float)DateTime.TimeOfDay.TotalHours; } set { DateTime = DateTime.Date.AddHours(value); } }
}

public class TOD_ComponentParameters { public Light LightSource; }
public class TOD_AtmosphereParameters { public float Brightness = 1, Fogginess; }
public class TOD_CloudParameters { public float Coverage = 0.5f, Attenuation = 0.5f, Brightness = 1, Sharpness = 0.5f; }

public class TOD_Sky : MonoBehaviour
{
    public float DayLengthInMinutes = 30;
    public float SunriseHour = 6, SunsetHour = 18;
    public TOD_CycleParameters Cycle = new TOD_CycleParameters();
    public TOD_ComponentParameters Components = new TOD_ComponentParameters();
    public TOD_AtmosphereParameters Atmosphere = new TOD_AtmosphereParameters();
    public TOD_CloudParameters Clouds = new TOD_CloudParameters();
    public TOD_ColorRangeType ColorRange;

    public bool IsDay { get { return Cycle.Hour >= SunriseHour && Cycle.Hour < SunsetHour; } }
    public bool IsNight { get { return !IsDay; } }
    public float LerpValue { get { return Mathf.Clamp01(Math.Min(Cycle.Hour - SunriseHour, SunsetHour - Cycle.Hour) + 0.5f); } }
    public Color FogColor { get { float t = LerpValue; return new Color(Mathf.Lerp(0.04f, 0.7f, t), Mathf.Lerp(0.05f, 0.78f, t), Mathf.Lerp(0.09f, 0.85f, t)); } }

    /// <summary>
    /// Advances the clock itself; in Time of Day, a separate TOD_Time component does this.
    /// </summary>
    void Update()
    {
        Cycle.DateTime = Cycle.DateTime.AddHours(Time.deltaTime * 24 / (DayLengthInMinutes * 60));
        UpdateCelestials();
    }

    /// <summary>
    /// Turns the light linearly between the two hours, whereas Time of Day places it from the
    /// computed sun position.
    /// </summary>
    public void UpdateCelestials()
    {
        if (Components.LightSource != null)
            Components.LightSource.transform.rotation = Quaternion.Euler((Cycle.Hour - SunriseHour) / (SunsetHour - SunriseHour) * 180, 0, 0);
    }
}
