/*
 * Counts frames over half-second windows of real time and writes the average frame rate to the
 * Text on the same object, using label strings built once in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    [RequireComponent(typeof(Text))]
    public class FPSCounter : MonoBehaviour
    {
        const float fpsMeasurePeriod = 0.5f;
        private int m_FpsAccumulator = 0;
        private float m_FpsNextPeriod = 0;
        private Text m_Text;
		string[] _fpsStrings;

        // Use this for initialization
        void Start()
        {
            m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
			m_Text = GetComponent<Text>();
			// Building the labels for 0 to 300 in advance avoids creating a new string on every
			// update.
			_fpsStrings = new string[301];
			for (int i = 0; i <= 300; i++) {
			
				_fpsStrings [i] = i + " FPS";
			}
        }
		int m_CurrentFps;

        void Update()
        {
            // measure average frames per second
            m_FpsAccumulator++;
            if (Time.realtimeSinceStartup > m_FpsNextPeriod)
            {
                // For example, 30 frames in 0.5 s gives 60; a rate above 300 is clamped to the
                // "300 FPS" label on the line below.
                m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
                m_FpsAccumulator = 0;
                // Adding the period to the previous deadline, instead of restarting from the
                // current time, keeps the windows on fixed half-second steps.
                m_FpsNextPeriod += fpsMeasurePeriod;
                m_Text.text = _fpsStrings[Mathf.Min(m_CurrentFps, _fpsStrings.Length - 1)];
            }
        }
    }
}
