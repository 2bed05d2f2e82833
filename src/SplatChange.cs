using UnityEngine;

/// <summary>
/// The ground materials CheckSplat puts on this object while it is inside the trigger.
/// </summary>
public class SplatChange : MonoBehaviour
{
    public Material[] materials;
}
