/*
 * Holds controller, unit and UI settings in an asset. Instance loads it once from Resources at
 * RCCAssets/RCC_Settings and caches it in a static field.
 */
using UnityEngine;

/// <summary>
///Realistic Car Controller Settings
/// </summary>
[System.Serializable]
public partial class RCC_Settings : ScriptableObject {

    static RCC_Settings instance;

    public enum ControllerType { Keyboard, Mobile }
    public ControllerType controllerType;
    public enum Units { KMH, MPH }
    public Units units;
    public enum UIType { UI, None }
    public UIType uiType;
    public bool useAccelerometerForSteering, useSteeringWheelForSteering;
    public float fixedTimeStep;

    // Singleton.
    public static RCC_Settings Instance {

        get {

            // If the asset is missing or another type, the cast gives null and the load is tried
            // again on the next access.
            if (instance == null)
                instance = Resources.Load("RCCAssets/RCC_Settings") as RCC_Settings;

            return instance;

        }

    }

}
