// Stand-in for RainMaker (DigitalRuby.RainMaker.RainScript): rain intensity as plain state.
using UnityEngine;

namespace DigitalRuby.RainMaker
{
    public class RainScript : MonoBehaviour
    {
        public float RainIntensity;
    }
}
