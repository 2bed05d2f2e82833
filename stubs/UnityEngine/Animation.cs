// Stand-in for UnityEngine animation (legacy Animation, Animator): playback and parameter state only, nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animation : Behaviour
    {
        float started = float.NegativeInfinity;
        public AnimationClip clip;
        public bool isPlaying { get { return clip != null && Time.time - started < clip.length; } }
        public bool Play()
        {
            if (clip == null) return false;
            started = Time.time;
            return true;
        }
    }

    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) ? (float)v : 0f; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
    }
}
