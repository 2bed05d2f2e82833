// Stand-in for UnityEngine animation (legacy Animation, Animator): playback and parameter state; a clip jumps to the pose it ends on.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; }
        // The pose the clip ends on: the element's place in the laid-out UI.
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
    }

    public class RuntimeAnimatorController : Object { }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool Play()
        {
            if (clip == null) return false;
            transform.localPosition = clip.localPosition;
            transform.localScale = clip.localScale;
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
