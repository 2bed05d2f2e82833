using UnityEngine;

public partial class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;
    Rigidbody m_Rigidbody;

    /// <summary>
    /// Caches the shader property ID once so Update avoids a string lookup every frame.
    /// </summary>
    private static class Uniforms
    {
        public static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the spin cap to 100 rad/s, the same figure the normalisation below divides by.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        // Applies torque when manually controlling the cart
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1.0f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1.0f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // The sign is flipped so the up key gives a positive value, and 100 rad/s maps to 1.
        var AngularVelocity = -m_Rigidbody.angularVelocity.x / 100f;

        // Sets a "motion amount" in the material, which is a -1 to 1 normalized
        // value of the angular velocity.  The shader for the wheels uses this to 
        // compute motion vectors for the wheels.
        // 
        // Normally, a transform would know how to do this by comparing the difference
        // between the previous frame matrix and the current frame matrix.  However,
        // because the game logic is responsible for applying all movement to this wheel,
        // this object is actually static from the rendering code's point of view.  In order
        // to workaround this, we share the rigidbody's angular velocity with the shader
        // so that the shader can use it when computing motion vectors to help describe
        // the motion of the wheel in a more realistic way.
        if (motionVectorRenderer)
        {
            // The shader value is capped at ±0.25, reached at 25 rad/s, so 40 rad/s still sends
            // 0.25.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(AngularVelocity, -0.25f, 0.25f));
        }
    }
}
