/*
 * Camera behaviours that a camera driver switches between, each placing its own transform from a
 * target transform, an offset and a roll angle z. The base class gives empty virtual hooks, and
 * each subclass overrides only the ones it needs. CameraAttachTo rides a named child of the
 * target, CameraMouseOrbit circles the target under one-finger drags, and CameraLookAt watches
 * from a point that re-snaps when left behind. CameraAttachTo needs OnEnable before Update, and
 * CameraMouseOrbit needs Reset to seed its angles.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraMode
{
    public virtual void Initialize(Transform self) { }
    public virtual void OnEnable(Transform self, Transform target, Vector3 targetOffset) { }
    public virtual void OnDisable(Transform self, Transform target, Vector3 targetOffset) { }
    public virtual void Reset(Transform self, Transform target, Vector3 targetOffset) { }
    public virtual void Update(Transform self, Transform target, Vector3 targetOffset, float z) { }
}

[Serializable]
public class CameraAttachTo : CameraMode
{
    public string point = "CameraPos";
    Transform m_point;

    public override void OnEnable(Transform self, Transform target, Vector3 targetOffset)
    {
        // The truck prefab makes a "CameraPos" child under its root for this lookup.
        m_point = target.Find(point);
    }

    public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
    {
        // targetOffset is taken in the point's local space, so it turns with the cab.
        self.position = m_point.TransformPoint(targetOffset);
        self.rotation = m_point.rotation * Quaternion.Euler(0f, 0f, z);
    }
}

[Serializable]
public class CameraMouseOrbit : CameraMode
{
    /// <summary>
    /// _distance is extra pull-back set by SetTrailer, so with a trailer the camera sits 10 + 8 =
    /// 18 behind.
    /// </summary>
    public float distance = 10f, _distance, trailerDistance = 8f, height = 1.2f;
    public float horizontalSpeed = 5f, verticalSpeed = 2.5f, _horizontalSpeed = 5f, _verticalSpeed = 2.5f;
    public float pitch = 15f, minPitch = 0f, maxPitch = 60f, followSpeed = 2f;
    public bool orbit = true;
    float m_yaw, m_pitch;

    public override void Reset(Transform self, Transform target, Vector3 targetOffset)
    {
        m_yaw = target.eulerAngles.y;
        m_pitch = pitch;
    }

    public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
    {
        // Only a single moving touch orbits. Drag pixels are scaled by speed × 0.02, so a 100 px
        // sideways drag turns yaw by 100 × 5 × 0.02 = 10°. Dragging up lowers pitch, which stays
        // within 0–60°.
        if (orbit && Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            m_yaw += Input.GetTouch(0).deltaPosition.x * _horizontalSpeed * 0.02f;
            m_pitch = Mathf.Clamp(m_pitch - Input.GetTouch(0).deltaPosition.y * _verticalSpeed * 0.02f, minPitch, maxPitch);
        }
        else
        {
            // With no drag, yaw eases toward the target's heading by followSpeed × deltaTime of
            // the gap each frame, while pitch keeps its dragged value.
            m_yaw = Mathf.LerpAngle(m_yaw, target.eulerAngles.y, Time.deltaTime * followSpeed);
        }
        Quaternion rotation = Quaternion.Euler(m_pitch, m_yaw, z);
        self.rotation = rotation;
        self.position = target.position + targetOffset + rotation * new Vector3(0f, height, -(distance + _distance));
    }

    public void SetTrailer()
    {
        _distance = Prefs.IsTrailerContacted ? trailerDistance : 0f;
    }
}

[Serializable]
public class CameraLookAt : CameraMode
{
    public Vector3 offset = new Vector3(4f, 2f, 15f);
    public float maxDistance = 40f;

    public override void Reset(Transform self, Transform target, Vector3 targetOffset)
    {
        self.position = target.TransformPoint(offset + targetOffset);
    }

    public override void Update(Transform self, Transform target, Vector3 targetOffset, float z)
    {
        // Beyond maxDistance (40), the camera jumps back to the offset. Offset (4, 2, 15) is in
        // target space: right, up and ahead.
        if ((self.position - target.position).magnitude > maxDistance)
            Reset(self, target, targetOffset);
        self.LookAt(target);
    }
}
