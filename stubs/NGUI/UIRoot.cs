// Stands in for NGUI's UIRoot: the root of an NGUI widget tree; every enabled root is in UIRoot.list.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    static readonly List<UIRoot> roots = new List<UIRoot>();

    /// <summary>The enabled roots of the running scene, in the order they were enabled.</summary>
    public static List<UIRoot> list
    {
        get { roots.RemoveAll(r => !r); return roots; }
    }

    void OnEnable() { if (!roots.Contains(this)) roots.Add(this); }
    void OnDisable() { roots.Remove(this); }
}
