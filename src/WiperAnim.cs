using UnityEngine;

/// <summary>
/// A windscreen wiper swept by its Animator; WeatherTs shows it for wiper speeds 1 and 2.
/// </summary>
public class WiperAnim : MonoBehaviour
{
    Quaternion rest;

    void Awake()
    {
        rest = transform.localRotation;
    }

    /// <summary>
    /// Parks the wiper at its rest angle and hides it until WeatherTs shows it again.
    /// </summary>
    public void off()
    {
        transform.localRotation = rest;
        gameObject.SetActive(false);
    }
}
