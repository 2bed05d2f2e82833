/*
 * Every frame, sets this object's rotation to 90 degrees about X and 0 about Z, copying only the Y
 * angle of the RCC_CarControllerV3 above it.
 */
using UnityEngine;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Shadow Rotation Const")]
public partial class RCC_ShadowRotConst : MonoBehaviour { // Shadow objects rotation must be constant.

    Transform root;

    void Start() {

        root = GetComponentInParent<RCC_CarControllerV3>().transform;

    }

    private void Update() {

        transform.rotation = Quaternion.Euler(90f, root.eulerAngles.y, 0f);

    }

}
