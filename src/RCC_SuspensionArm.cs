/*
 * Rotates this object each physics step in proportion to how far the wheel has moved from its
 * height at Start. The height is the wheel pose's local Y in the wheel collider's space.
 * FixedUpdate resets the rest rotation, then turns about the chosen local axis by range *
 * angleFactor - offsetAngle degrees. Example: 0.1 higher, factor 100, offset 5 gives 5 degrees.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Suspension Distance Based Axle")]
public partial class RCC_SuspensionArm : MonoBehaviour {

    public enum Axis { X, Y, Z }
    public Axis axis;
    public WheelCollider wheelcollider;
    public float angleFactor, offsetAngle;
    Vector3 orgRot;
    float totalSuspensionDistance;
    
    private void Start() {
        orgRot = transform.localEulerAngles;
        totalSuspensionDistance = GetSuspensionDistance ();
    }

    private void FixedUpdate () {

        float suspensionRange = GetSuspensionDistance() - totalSuspensionDistance;

        // Resetting first stops rotations from adding up over successive steps.
        transform.localEulerAngles = orgRot;

        switch (axis) {

            case Axis.X:

                transform.Rotate(Vector3.right, suspensionRange * angleFactor - offsetAngle, Space.Self);

                break;

            case Axis.Y:

                transform.Rotate(Vector3.up, suspensionRange * angleFactor - offsetAngle, Space.Self);

                break;

            case Axis.Z:

                transform.Rotate(Vector3.forward, suspensionRange * angleFactor - offsetAngle, Space.Self);

                break;

        }

    }

    float GetSuspensionDistance() {
        
        Quaternion rotation;
        Vector3 position;

        wheelcollider.GetWorldPose(out position, out rotation);

        return wheelcollider.transform.InverseTransformPoint(position).y;

    }

}
