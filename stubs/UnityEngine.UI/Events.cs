// Stand-in for UnityEngine.Events: events keep the scene's persistent listeners apart from the runtime ones (which,
// as in Unity, a clone made by Instantiate does not get).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> persistent = new List<UnityAction>();
        [System.NonSerialized] readonly List<UnityAction> runtime = new List<UnityAction>();

        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void RemoveAllListeners() { runtime.Clear(); }

        public void Invoke()
        {
            var calls = new List<UnityAction>(persistent);
            calls.AddRange(runtime);
            foreach (var call in calls) call();
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> persistent = new List<UnityAction<T0>>();

        public void AddPersistentListener(UnityAction call) { persistent.Add(a => call()); }

        public void Invoke(T0 arg0)
        {
            var calls = new List<UnityAction<T0>>(persistent);
            foreach (var call in calls) call(arg0);
        }
    }
}
