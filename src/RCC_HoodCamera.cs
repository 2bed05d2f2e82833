using UnityEngine;
using System.Collections;

/// <summary>
/// Moves hood camera localy. Unity removes and adds rigidbody of the vehicle every frame according to distance. Therefore, camera local positions resets to 0,0,0. This script fixes it when rigidbody added.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Hood Camera")]
public class RCC_HoodCamera : MonoBehaviour {

    void Start() {

        StartCoroutine("FixShakeDelayed");

    }

    public void FixShake() {

        StartCoroutine("FixShakeDelayed");

    }

    /// <summary>
    /// Toggling interpolation off and back on over two physics steps resets interpolation after the
    /// rigidbody appears; without a Rigidbody it waits frame by frame until one is added.
    /// </summary>
    IEnumerator FixShakeDelayed() {

        while (!GetComponent<Rigidbody>())
            yield return null;

        yield return new WaitForFixedUpdate();
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
        yield return new WaitForFixedUpdate();
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;

    }

}
