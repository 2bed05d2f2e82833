// Stand-in for Realistic Car Controller (RCC_WheelCollider): a wheel bound to the car (or the trailer's truck) it belongs to.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
    public RCC_CarControllerV3 carController;

    public void SetCarController()
    {
        RCC_TruckTrailer trailer = GetComponentInParent<RCC_TruckTrailer>();
        carController = trailer != null ? trailer.carController : GetComponentInParent<RCC_CarControllerV3>();
    }
}
