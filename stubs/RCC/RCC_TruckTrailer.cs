// Stand-in for Realistic Car Controller (RCC_TruckTrailer): the trailer's link to its truck.
using UnityEngine;

public class RCC_TruckTrailer : MonoBehaviour
{
    public RCC_CarControllerV3 carController;
    public bool isTrailerConnected;
}
