using UnityEngine;

/// <summary>
/// Very basic example of an animator extension for the driver character.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Misc/Animator Controller")]
public partial class RCC_CharacterController : MonoBehaviour {

    public Animator animator;
    public string driverSteeringParameter, driverReversingParameter, driverDangerParameter, driverShiftingGearParameter;
    RCC_CarControllerV3 carController;
    Rigidbody carRigid;
    float steerInput, directionInput, impactInput, gearInput;
    bool reversing;

    /// <summary>
    /// Runs once on the car root; the Rigidbody and RCC_CarControllerV3 must sit on this same
    /// object, as Update reads both every frame without null checks.
    /// </summary>
    void Start() {

        //  Getting animator if not given.
        if (!animator)
            animator = GetComponentInChildren<Animator>();

        //  Getting Main Controller.
        carController = GetComponent<RCC_CarControllerV3>();

        //  Getting Main Rigidbody.
        carRigid = GetComponent<Rigidbody>();

    }

    void Update() {

        //  Steering Lerp.
        steerInput = Mathf.Lerp(steerInput, carController.steerInput, Time.deltaTime * 5f);

        //  Getting directional velocity.
        directionInput = transform.InverseTransformDirection(carRigid.velocity).z;

        //  Decreasing impact input based on time.
        impactInput -= Time.deltaTime * 5f;
        // Clamping keeps the impact value in 0..1, so after a hit the danger flag stays on for
        // about 0.1 s (1 down to 0.5 at 5 per second).
        if (impactInput < 0f)
            impactInput = 0f;
        if (impactInput > 1f)
            impactInput = 1f;

        //  If directional velocity is negative, it means we're reversing.
        if (directionInput <= -2f)
            reversing = true;
        else if (directionInput > -1f)
            reversing = false;

        //  Gear input.
        if (carController.changingGear)
            gearInput = 1f;
        else
            gearInput -= Time.deltaTime * 5f;

        // Clamped to 0..1; once shifting ends, the shifting flag drops after about 0.1 s, for the
        // same reason.
        if (gearInput < 0f)
            gearInput = 0f;

        if (gearInput > 1f)
            gearInput = 1f;

        //  Setting steering parameter through steer input.
        animator.SetFloat(driverSteeringParameter, steerInput);

        //  Setting reversing bool through reversing bool.
        if (reversing)
            animator.SetBool(driverReversingParameter, true);
        else
            animator.SetBool(driverReversingParameter, false);

        //  Setting danger bool through impact input.
        if (impactInput > .5f)
            animator.SetBool(driverDangerParameter, true);
        else
            animator.SetBool(driverDangerParameter, false);

        //  Setting shifting gear bool through shifting gear bool.
        if (gearInput > .5f)
            animator.SetBool(driverShiftingGearParameter, true);
        else
            animator.SetBool(driverShiftingGearParameter, false);

    }

    //  Adding some impact if collision magnitude was greater than X.
    private void OnCollisionEnter(Collision col) {

        // Light touches under 2.5 m/s relative speed are ignored, so scraping does not trigger the
        // danger pose.
        if (col.relativeVelocity.magnitude < 2.5f)
            return;

        impactInput = 1f;

    }

}
