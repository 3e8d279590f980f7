// Stand-in for UnityEngine.Events (the engine is not rebuilt here).
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class UnityEvent
    {
        UnityAction calls;

        public void AddListener(UnityAction call) { calls += call; }
        public void RemoveAllListeners() { calls = null; }
        public void Invoke() { calls?.Invoke(); }
    }

    /// <summary>
    /// This is empty here, unlike Unity's UnityEvent&lt;T0&gt;, which has AddListener and Invoke.
    /// </summary>
    [Serializable]
    public abstract class UnityEvent<T0> { }
}
