// Stand-in for Realistic Car Controller (RCC_CarControllerV3): plain vehicle state, no driving physics.
using System;
using System.Collections;
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl = true, AIController, engineRunning, automaticGear, semiAutomaticGear, changingGear;
    public bool lowBeamHeadLightsOn, highBeamHeadLightsOn, isCCOn, isInterior;
    public int currentGear, totalGears = 6, direction = 1;
    public float gearShiftingDelay = 0.35f;
    public float gasInput, brakeInput, steerInput, fuelInput;
    public float speed, maxspeed = 120, engineRPM, minEngineRPM = 800, maxEngineRPM = 7000;
    public float currentConsumption, fuelConsumption = 0.00005f;
    public float chassisVerticalLean, chassisHorizontalLean;
    Rigidbody rigid;

    void Awake() { rigid = GetComponent<Rigidbody>(); }

    void Update()
    {
        speed = rigid.velocity.magnitude * 3.6f;
        float gearTopSpeed = maxspeed * (currentGear + 1) / totalGears;
        engineRPM = !engineRunning ? 0 : Mathf.Clamp(speed < 1 ? minEngineRPM + gasInput * (maxEngineRPM - minEngineRPM) : speed / gearTopSpeed * maxEngineRPM, minEngineRPM, maxEngineRPM);
        currentConsumption = fuelConsumption * engineRPM / maxEngineRPM;
    }

    /// <summary>
    /// Flips the engine state at once; instantStart is ignored.
    /// </summary>
    public void KillOrStartEngine(bool? instantStart)
    {
        engineRunning = !engineRunning;
        fuelInput = engineRunning ? 1 : 0;
    }

    public IEnumerator ChangingGear(int gear)
    {
        changingGear = true;
        yield return new WaitForSeconds(gearShiftingDelay);
        currentGear = Math.Max(gear, 0);
        direction = gear == -1 ? -1 : 1;
        changingGear = false;
    }
}
