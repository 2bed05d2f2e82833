/*
 * Leans the chassis from the vehicle rigidbody's spin each physics step. Start caches the parent
 * controller's rigidbody and lean factors once, and LegacyChassis eases two angles toward targets
 * built from them.
 */
using UnityEngine;

/// <summary>
/// Basic lean script of the chassis. Will apply certain amount of vertical and horizontal lean to the vehicle.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Chassis")]
public partial class RCC_Chassis : MonoBehaviour {

    Rigidbody mainRigid;
    float chassisVerticalLean, chassisHorizontalLean, verticalLean, horizontalLean;

    void Start() {

        mainRigid = gameObject.GetComponentInParent<RCC_CarControllerV3>().GetComponent<Rigidbody>();

        chassisVerticalLean = gameObject.GetComponentInParent<RCC_CarControllerV3>().chassisVerticalLean;
        chassisHorizontalLean = gameObject.GetComponentInParent<RCC_CarControllerV3>().chassisHorizontalLean;

    }

    void FixedUpdate() {

        LegacyChassis();

    }

    private void LegacyChassis() {

        // Moves Time.fixedDeltaTime * 5 of the remaining gap each step, e.g. 0.1 of it at a 0.02 s
        // step, then clamps the angle to -3..3 degrees.
        verticalLean = Mathf.Clamp(Mathf.Lerp(verticalLean, mainRigid.angularVelocity.x * chassisVerticalLean, Time.fixedDeltaTime * 5f), -3f, 3f);
        // The local yaw rate's sign flips when local forward velocity is negative, so reversing
        // leans the other way.
        horizontalLean = Mathf.Clamp(Mathf.Lerp(horizontalLean, transform.InverseTransformDirection(mainRigid.angularVelocity).y * (transform.InverseTransformDirection(mainRigid.velocity).z < 0f ? -1 : 1) * chassisHorizontalLean, Time.fixedDeltaTime * 5f), -3f, 3f);

        // If either angle is NaN, infinite or near zero, the local rotation keeps its last value.
        if (float.IsNaN(verticalLean) ||
            float.IsNaN(horizontalLean) ||
            float.IsInfinity(verticalLean) ||
            float.IsInfinity(horizontalLean) ||
            Mathf.Approximately(verticalLean, 0f) ||
            Mathf.Approximately(horizontalLean, 0f))
            return;

        transform.localRotation = Quaternion.Euler(verticalLean, transform.localRotation.y + mainRigid.angularVelocity.z, horizontalLean);

    }

}
