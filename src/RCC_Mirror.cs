using UnityEngine;

/// <summary>
/// Inverts the projection matrix of the mirror camera. Disables camera if player didn't enter the vehicle.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Mirror")]
public partial class RCC_Mirror : MonoBehaviour {

    Camera cam;
    RCC_CarControllerV3 carController;

    //  Inverting the matrix and setting the correct projection matrix.
    void InvertCamera() {

        cam = GetComponent<Camera>();
        cam.ResetWorldToCameraMatrix();
        cam.ResetProjectionMatrix();
        // Flipping the x scale mirrors the image; this reverses triangle winding, so culling is
        // inverted only while this camera renders.
        cam.projectionMatrix = cam.projectionMatrix * Matrix4x4.Scale(new Vector3(-1, 1, 1));
        carController = GetComponentInParent<RCC_CarControllerV3>();

    }

    void OnPreRender() {

        GL.invertCulling = true;

    }

    void OnPostRender() {

        GL.invertCulling = false;

    }

    /// <summary>
    /// The first Update only sets up the camera, so enabling by canControl starts one frame later;
    /// the parent RCC_CarControllerV3 is required.
    /// </summary>
    void Update() {

        //  If camera is not set, call InvertCamera function.
        if (!cam) {

            InvertCamera();
            return;

        }

        //  If player didn't get in the vehicle, disable camera. Otherwise, enable camera.
        cam.enabled = carController.canControl;

    }

}
