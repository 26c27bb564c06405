// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (UnityEngine): lookups
// through the owning GameObject, enabled firing OnEnable/OnDisable, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;
        internal bool awoken, started, enabledCalled;

        internal virtual void Attach(GameObject go) { owner = go; }

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        /// <summary>
        /// Any string is compared here; Unity also reports an error when the tag asked for is not
        /// defined in its tag manager.
        /// </summary>
        public bool CompareTag(string value) { return owner.tag == value; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (value && gameObject != null && gameObject.IsLive && awoken && !enabledCalled) { enabledCalled = true; World.Call(this, "OnEnable"); }
                else if (!value && enabledCalled) { enabledCalled = false; World.Call(this, "OnDisable"); }
            }
        }
        public bool isActiveAndEnabled { get { return enabledValue && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { World.AddTimer(this, Time.time + time, methodName, 0f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            World.AddTimer(this, Time.time + time, methodName, repeatRate);
        }
        public void CancelInvoke(string methodName) { World.CancelTimers(this, methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { World.StopCoroutines(this, c => c.routine == routine); }
        public void StopAllCoroutines() { World.StopCoroutines(this, c => true); }
    }
}
