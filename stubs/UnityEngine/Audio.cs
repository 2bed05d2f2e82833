// Stand-in for UnityEngine audio (AudioSource, AudioClip, AudioListener, AudioHighPassFilter): playback state only, no sound.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        float started;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend, minDistance = 1f, maxDistance = 500f;
        /// <summary>
        /// playOnAwake starts nothing here, unlike Unity, which plays the clip when the source is
        /// enabled.
        /// </summary>
        public bool loop, mute, playOnAwake = true;
        public bool isPlaying { get { return playing && (loop || clip == null || Time.realtimeSinceStartup - started < clip.length); } }
        public void Play() { playing = true; started = Time.realtimeSinceStartup; }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency = 5000f, highpassResonanceQ = 1f;
    }
}
