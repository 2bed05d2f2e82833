// Stand-in for UnityEngine.MonoBehaviour and ScriptableObject (Unity engine): coroutine entry points.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = EngineHost.Method(GetType(), methodName, 1);
            return Coroutine.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutine.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(string methodName) { Coroutine.Stop(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Coroutine.Stop(this, c => true); }
    }

    public class ScriptableObject : Object { }
}
