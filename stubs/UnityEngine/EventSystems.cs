// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour (the base of the UI components) and the
// EventSystem, which must be present and enabled for a click to reach the UI.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>Enabled and on an object active in the hierarchy.</summary>
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        /// <summary>The first enabled EventSystem of the scene, or null when there is none.</summary>
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => !s);
                return systems.Count > 0 ? systems[0] : null;
            }
        }

        void OnEnable() { systems.Remove(this); systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        /// <summary>A pointer click on <paramref name="target"/> (a UI object or one of its children), as the
        /// event system delivers it: nothing happens without an enabled EventSystem, on an inactive object,
        /// under a disabled Canvas or under a CanvasGroup that does not block raycasts. The click goes to
        /// the nearest active and enabled Button at or above the target, which answers only when it is
        /// interactable. An exception from a listener is logged, as Unity's event system does. True when
        /// a button was pressed.</summary>
        internal static bool Click(GameObject target)
        {
            if (current == null || !target || !target.IsLive) return false;
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                foreach (Canvas canvas in t.GetComponents<Canvas>()) if (!canvas.enabled) return false;
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>()) if (group.enabled && !group.blocksRaycasts) return false;
            }
            for (Transform t = target.transform; t != null; t = t.parent)
                foreach (Button button in t.GetComponents<Button>())
                {
                    if (!button.IsActive()) continue;
                    try { return button.Press(); }
                    catch (Exception e) { Debug.LogException(e); return true; }
                }
            return false;
        }
    }
}
