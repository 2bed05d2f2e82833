/*
 * Turns the rain effect off while a Player-tagged collider is inside this trigger and back on when
 * it leaves, looking up the Rain object each time.
 */
using UnityEngine;

public class TunnelEnterExit : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject.Find("Assets").transform.Find("Rain").GetComponent<DigitalRuby.RainMaker.RainScript>().enabled = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            GameObject.Find("Assets").transform.Find("Rain").GetComponent<DigitalRuby.RainMaker.RainScript>().enabled = true;
        }
    }
}
