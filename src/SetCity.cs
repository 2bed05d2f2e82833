/*
 * Records the player's city: entering this trigger sets Prefs.CurrentCity to the object's name,
 * and leaving clears it to empty.
 */
using UnityEngine;

public class SetCity : MonoBehaviour
{
    public Job[] jobs;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player")
        {
            Prefs.CurrentCity = transform.name;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.tag == "Player")
        {
            Prefs.CurrentCity = string.Empty;
        }
    }

    [System.Serializable]
    public class Job
    {
        public Custom.Cities City;
        public int Km;
    }
}
