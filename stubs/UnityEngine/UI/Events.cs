// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Listeners added in code are runtime state: Instantiate does not copy them.
        [NonSerialized] private List<UnityAction> _listeners;

        List<UnityAction> Listeners => _listeners ?? (_listeners = new List<UnityAction>());

        public void AddListener(UnityAction call) { Listeners.Add(call); }

        // Calls a snapshot, so listeners may add or remove listeners while it runs.
        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }
}
