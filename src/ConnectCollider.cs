/*
 * Shows the ConnectTrailer button under UI/Controls while a collider named ConnectCollider
 * overlaps this trigger, and hides it on exit; Start caches the button before any trigger event.
 */
using UnityEngine;

public partial class ConnectCollider : MonoBehaviour
{
    GameObject connectTrailerButton;

    void Start()
    {
        connectTrailerButton = GameObject.Find("UI/Controls").transform.Find("ConnectTrailer").gameObject;
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.name == "ConnectCollider")
            connectTrailerButton.SetActive(true);
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.name == "ConnectCollider")
            connectTrailerButton.SetActive(false);
    }
}
