/*
 * Computes signed angles between vectors around a normal and wraps angles into one turn; Start and
 * Update are empty, and nothing here reads the three Transform fields.
 */
using UnityEngine;

public class BHHudEnemy : MonoBehaviour {

	public Transform enemy;
	public Transform arrow;
	public Transform player;
	
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		
	}

	float SignedAngleBetween (Vector3 a, Vector3 b, Vector3 n)
	{
		// angle in [0,180]
		float angle = Vector3.Angle (a,b);
		// Mathf.Sign counts a zero dot product as positive.
		float sign = Mathf.Sign(Vector3.Dot(n,Vector3.Cross(a,b)));
		
		// angle in [-179,180]
		return angle * sign;
	}

	public static float To180Angle(float angle)
	{
		// Example: 190 becomes -170, so results lie in [-180, 180).
		while (angle < -180)
			angle += 360;
		while (angle >= 180)
			angle -= 360;
		return angle;
	}
	public static float CalculateAngle(Vector3 from, Vector3 to)
	{
		return Quaternion.FromToRotation(Vector3.up, to - from).eulerAngles.z;
	}
	
	public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
	{
		return Mathf.Atan2(
			Vector3.Dot(n, Vector3.Cross(v1, v2)),
			Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}
}
