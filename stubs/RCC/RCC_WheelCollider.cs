// Stand-in for Realistic Car Controller (RCC_WheelCollider): a wheel of the car.
using UnityEngine;

public class RCC_WheelCollider : MonoBehaviour
{
    public void SetCarController() { }
}
