/*
 * Each frame casts a NavMesh ray from this object's position one unit straight down, across all
 * areas.
 */
using UnityEngine;
using UnityEngine.AI;

public class rayCastTest : MonoBehaviour
{
	void Update ()
	{
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;  

		NavMeshHit myHit;

		bool isCasting = NavMesh.Raycast(transform.position, transform.position + Vector3.down,out myHit, NavMesh.AllAreas);
	}
}
