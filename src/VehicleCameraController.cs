/*
 * Hands camera control to one of three CameraMode objects indexed by the Mode enum. OnEnable finds
 * the car, initialises every mode and enables and resets the current one. Update watches for a
 * mode change, disabling the old mode and enabling and resetting the new one, then calls the
 * active mode's Update with z each frame.
 */
using UnityEngine;

public partial class VehicleCameraController : MonoBehaviour
{
    public Mode mode;
    public CameraAttachTo attachTo = new CameraAttachTo();
    public CameraMouseOrbit mouseOrbit = new CameraMouseOrbit();
    public CameraLookAt lookAt = new CameraLookAt();
    public CameraMode[] m_cameraModes;
    public float z;
    Transform target, m_transform, m_prevTarget;
    Vector3 m_targetOffset;
    Mode m_prevMode;

    public enum Mode
    {
        AttachTo = 0,
        MouseOrbit = 1,
        LookAt = 2
    }
    void OnEnable()
    {
        target = Object.FindObjectOfType<RCC_CarControllerV3>().transform;
        m_transform = GetComponent<Transform>();
        // The array order must match the enum values AttachTo 0, MouseOrbit 1 and LookAt 2,
        // because the mode is cast to an index.
        m_cameraModes = new CameraMode[] { attachTo, mouseOrbit, lookAt };
        foreach (CameraMode mode in m_cameraModes)
            mode.Initialize(m_transform);
        m_prevTarget = target;
        m_cameraModes[ (int)mode ].OnEnable(m_transform, target, m_targetOffset);
        m_cameraModes[ (int)mode ].Reset(m_transform, target, m_targetOffset);
        m_prevMode = mode;

        // The saved mode is applied only after m_prevMode is recorded, so a different saved mode
        // is switched in properly on the next Update.
        mode = (Mode)Prefs.Camera;
    }

    void OnDisable()
    {
        m_cameraModes[ (int)mode ].OnDisable(m_transform, target, m_targetOffset);
    }

    void Update()
    {

        if (mode != m_prevMode)
        {
            m_cameraModes[ (int)m_prevMode ].OnDisable(m_transform, target, m_targetOffset);
            m_cameraModes[ (int)mode ].OnEnable(m_transform, target, m_targetOffset);
            m_cameraModes[ (int)mode ].Reset(m_transform, target, m_targetOffset);
            m_prevMode = mode;
        }
        m_cameraModes[ (int)mode ].Update(m_transform, target, m_targetOffset, z);
    }

    public void NextCameraMode()
    {
        if (!enabled)
            return;

        // Modes cycle 0 → 1 → 2 → back to AttachTo.
        mode = mode + 1;

        if ((int)mode >= m_cameraModes.Length)
            mode = Mode.AttachTo;
    }
    public void SetCamera()
    {
        target = Object.FindObjectOfType<RCC_CarControllerV3>().transform;
        if (mode == Mode.AttachTo)
        {
            // Only AttachTo is re-enabled for the newly found car, with a zero offset; other modes
            // keep using the new target on their next Update.
            attachTo.OnEnable(transform, target.transform, Vector3.zero);
        }
    }

    public void ResetCamera()
    {
        // A reset is ignored while the controller is disabled.
        if (enabled)
            m_cameraModes[ (int)mode ].Reset(m_transform, target, m_targetOffset);
    }
}
