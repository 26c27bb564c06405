// Stand-in for Unity's UnityEngine.Events: the UnityAction delegates and UnityEvent / UnityEvent<T0>
// with listeners added at run time, called in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>One listener. A listener whose target is an engine object keeps that object in its own
    /// field, so Instantiate points the copy's listener at the copied object (as Unity does with the
    /// calls wired in the Inspector); the delegate is bound to it again on first use.</summary>
    [Serializable]
    sealed class EventListener
    {
        Delegate call;
        Object target;

        public EventListener() { }
        public EventListener(Delegate call)
        {
            this.call = call;
            if (call.GetInvocationList().Length == 1) target = call.Target as Object;
        }

        public Delegate Call
        {
            get
            {
                if ((object)target != null && !ReferenceEquals(call.Target, target))
                    call = Delegate.CreateDelegate(call.GetType(), target, call.Method);
                return call;
            }
        }

        /// <summary>Unity calls no listener whose target object has been destroyed.</summary>
        public bool Allowed
        {
            get { return !(Call.Target is Object o) || o; }
        }
    }

    /// <summary>The listener list shared by every UnityEvent; a serialized field, so a copied component's
    /// event keeps its listeners.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        List<EventListener> listeners = new List<EventListener>();

        internal void AddCall(Delegate call)
        {
            if (call == null) return;
            listeners.Add(new EventListener(call));
        }

        internal void RemoveCall(Delegate call)
        {
            if (call == null) return;
            listeners.RemoveAll(l => l.Call.Equals(call));
        }

        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>The listeners to call now: a listener added or removed while the event runs takes
        /// effect from the next Invoke. An exception from a listener is not caught here (nor in Unity):
        /// it ends this Invoke and goes to whoever called it.</summary>
        internal IEnumerable<Delegate> Calls()
        {
            foreach (EventListener l in listeners.ToArray())
                if (l.Allowed) yield return l.Call;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke()
        {
            foreach (Delegate d in Calls()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent() { }
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in Calls()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
