// Stand-in for the Unity engine's Animator (UnityEngine): parameters, a current state that Play and
// CrossFade switch at the animator's next update, and the state's length and normalized time, which
// advances each frame by Time.deltaTime * speed / length. No controller asset exists: every state
// name is accepted, and its length (and any animation event) is what the host set.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineUpdate
    {
        /// <summary>The length of a state the host gave no length.</summary>
        public const float DefaultStateLength = 1f;

        class StateData { public float length = DefaultStateLength; public bool loop; public readonly List<(float time, string function)> events = new List<(float, string)>(); }
        static readonly Dictionary<string, StateData> states = new Dictionary<string, StateData>();

        /// <summary>Host API: the length in seconds of the state (clip) of this name, in every animator;
        /// a looping state fires its animation events on every pass. Unset states last DefaultStateLength.</summary>
        public static void SetStateLength(string state, float seconds, bool loop = false)
        {
            StateData data = Data(state, true);
            data.length = seconds;
            data.loop = loop;
        }
        /// <summary>Host API: an animation event of the state's clip. When the state's normalized time
        /// passes <paramref name="normalizedTime"/> (0..1), the method named <paramref name="function"/>
        /// is called on the scripts of the animator's GameObject, as a Unity clip's event is.</summary>
        public static void SetStateEvent(string state, float normalizedTime, string function)
        {
            Data(state, true).events.Add((normalizedTime, function));
        }
        static readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
        /// <summary>Host API: a transition of every animator's controller: setting the trigger uses it up
        /// and plays the state from its start.</summary>
        public static void SetTriggerState(string trigger, string state) { transitions[trigger] = state; }
        /// <summary>Forgets every state length, event and transition (Host.Reset calls it).</summary>
        internal static void Reset() { states.Clear(); transitions.Clear(); }

        static StateData Data(string state, bool create)
        {
            if (states.TryGetValue(state ?? "", out StateData data)) return data;
            if (!create) return null;
            return states[state ?? ""] = new StateData();
        }
        static float LengthOf(string state) { StateData d = Data(state, false); return d != null && d.length > 0f ? d.length : DefaultStateLength; }

        Dictionary<string, float> floats;
        Dictionary<string, bool> bools;
        Dictionary<string, float> Floats { get { return floats ??= new Dictionary<string, float>(); } }
        Dictionary<string, bool> Bools { get { return bools ??= new Dictionary<string, bool>(); } }

        string current = "";
        float stateTime;
        string pending;
        float pendingTime = float.NegativeInfinity;

        public float speed { get; set; } = 1f;

        public void SetFloat(string name, float value) { Floats[name] = value; }
        public float GetFloat(string name) { return Floats.TryGetValue(name, out float v) ? v : 0f; }
        public void SetBool(string name, bool value) { Bools[name] = value; }
        public bool GetBool(string name) { return Bools.TryGetValue(name, out bool v) && v; }
        /// <summary>Sets the trigger. One with a transition (SetTriggerState) is used up and plays its state;
        /// with no state machine to use it up, it stays set (GetBool reads it).</summary>
        public void SetTrigger(string name) { if (transitions.TryGetValue(name, out string state)) Play(state, -1, 0f); else Bools[name] = true; }

        /// <summary>Switches to the state at the next update. With no normalizedTime given, a state that
        /// is already playing keeps its time and another starts from 0.</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            pending = stateName ?? "";
            pendingTime = normalizedTime;
        }
        /// <summary>Switches to the state at the next update (the blend itself is not modelled).</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1)
        {
            Play(stateName, layer);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = LengthOf(current);
            return new AnimatorStateInfo(current, length, stateTime / length);
        }

        void IEngineUpdate.EngineUpdate()
        {
            float before = stateTime / LengthOf(current);
            if (pending != null)
            {
                bool same = pending == current;
                current = pending;
                pending = null;
                if (!float.IsNegativeInfinity(pendingTime)) stateTime = pendingTime * LengthOf(current);
                else if (!same) stateTime = 0f;
                if (!same || !float.IsNegativeInfinity(pendingTime)) before = stateTime / LengthOf(current) - 1e-6f;
            }
            stateTime += Time.deltaTime * speed;
            FireEvents(before, stateTime / LengthOf(current));
        }

        void FireEvents(float from, float to)
        {
            StateData data = Data(current, false);
            if (data == null || data.events.Count == 0 || to <= from) return;
            foreach (var e in data.events)
            {
                int passes = 0;
                for (int k = Mathf.Max(0, Mathf.CeilToInt(from - e.time)); (data.loop || k == 0) && k + e.time <= to; k++)
                    if (k + e.time > from) passes++;
                for (int i = 0; i < passes; i++) Send(e.function);
            }
        }

        void Send(string function)
        {
            bool received = false;
            foreach (Component c in gameObject.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed && World.Has(mb, function)) { received = true; World.Call(mb, function); }
            if (!received) Debug.LogError("AnimationEvent '" + function + "' on animation '" + current + "' has no receiver! Are you missing a component?");
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        readonly float stateLength, time;

        internal AnimatorStateInfo(string state, float length, float normalizedTime)
        {
            this.state = state; stateLength = length; time = normalizedTime;
        }

        /// <summary>True for the state's name, or its full path "Base Layer.name".</summary>
        public bool IsName(string name) { return state != null && (name == state || name == "Base Layer." + state); }
        /// <summary>The state's length in seconds.</summary>
        public float length { get { return stateLength; } }
        /// <summary>Time in the state in lengths: the integer part counts the passes, the fraction the progress.</summary>
        public float normalizedTime { get { return time; } }
    }
}
