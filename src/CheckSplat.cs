/*
 * When a layer-10 object with a SplatChange enters this trigger, its renderer takes that
 * component's material array; when it leaves, its renderer reverts to the single grass material.
 */
using UnityEngine;

public partial class CheckSplat : MonoBehaviour
{
    public Material grass;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10 && other.gameObject.GetComponent<SplatChange>())
            other.gameObject.GetComponent<MeshRenderer>().sharedMaterials = other.gameObject.GetComponent<SplatChange>().materials;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 10 && other.gameObject.GetComponent<SplatChange>())
            other.gameObject.GetComponent<MeshRenderer>().sharedMaterial = grass;
    }
}
