/*
 * Editor helper run from the component's context menu. Create adds a LightProbeGroup with one
 * probe at its local origin to this object and each active descendant, and Delete removes those
 * components from the same set.
 */
using UnityEngine;

public class CreateLightProbe : MonoBehaviour
{
	Transform[] Probes;

	#region Unity methods
	[ContextMenu("Create")]
	public void Create()
	{
		Probes = GetComponentsInChildren<Transform>();

		for (int i = 0; i < Probes.Length; i++)
			Probes[i].gameObject.AddComponent<LightProbeGroup>().probePositions = new Vector3[] {Vector3.zero};

		Debug.Log("Create");
	}

	[ContextMenu("Delete")]
	public void Delete()
	{
		Probes = GetComponentsInChildren<Transform>();

		for (int i = 0; i < Probes.Length; i++)
			DestroyImmediate(Probes[i].GetComponent<LightProbeGroup>());

		Debug.Log("Delete");
	}
	#endregion
}
