// Stands in for the FinalIK package (RootMotion.FinalIK): the component types the scripts hold;
// they call no members on them.
using UnityEngine;

namespace RootMotion.FinalIK
{
    /// <summary>Keeps a four-legged character's feet on the ground.</summary>
    public class GrounderQuadruped : MonoBehaviour { }

    /// <summary>Switches a character between animation and ragdoll.</summary>
    public class RagdollUtility : MonoBehaviour { }

    /// <summary>Full-body inverse kinematics for a biped.</summary>
    public class FullBodyBipedIK : MonoBehaviour { }
}
