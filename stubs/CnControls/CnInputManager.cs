// Stands in for the CnControls package's CnInputManager: axes read from the on-screen sticks
// (virtual axes) when one is registered under the name, else from the engine's input axes.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    /// <summary>An axis driven by an on-screen stick (the host registers one to play the stick).</summary>
    public class VirtualAxis
    {
        public string Name { get; private set; }
        /// <summary>The stick's deflection along this axis, -1..1.</summary>
        public float Value { get; set; }

        public VirtualAxis(string name) { Name = name; }
    }

    public static class CnInputManager
    {
        static readonly Dictionary<string, List<VirtualAxis>> axes = new Dictionary<string, List<VirtualAxis>>();

        /// <summary>The value of the stick axis of this name (the one deflected most, if several are
        /// registered), or the engine's Input.GetAxis(name) when no stick has it.</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out List<VirtualAxis> list) && list.Count > 0)
            {
                float value = 0f;
                foreach (VirtualAxis axis in list)
                    if (Mathf.Abs(axis.Value) > Mathf.Abs(value)) value = axis.Value;
                return value;
            }
            return Input.GetAxis(axisName);
        }

        public static void RegisterVirtualAxis(VirtualAxis axis)
        {
            if (!axes.TryGetValue(axis.Name, out List<VirtualAxis> list)) axes[axis.Name] = list = new List<VirtualAxis>();
            if (!list.Contains(axis)) list.Add(axis);
        }

        public static void UnregisterVirtualAxis(VirtualAxis axis)
        {
            if (axes.TryGetValue(axis.Name, out List<VirtualAxis> list)) list.Remove(axis);
        }
    }
}
