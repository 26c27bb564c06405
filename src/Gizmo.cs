/*
 * Component that Unity also runs in edit mode, holding a private Transform array.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Gizmo : MonoBehaviour 
{
    private Transform[] targets;    
}
