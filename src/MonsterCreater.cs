using UnityEngine;

public class MonsterCreater : MonoBehaviour {

	public MonsterCreater(){
	}

	public GameObject CreateMonster(GameObject pref, Transform tCage){
		Vector3 vPosition = GetPosition (tCage);
		print ("MonsterCreater: CreatMonser()");
		return Instantiate (pref, vPosition, Quaternion.identity);		
	}

	/// <summary>
	/// Picks the child spawn point farthest from the object tagged Player. The object needs at
	/// least one child, and a Player must exist.
	/// </summary>
	private Vector3 GetPosition(Transform tCage){
		Transform Player = GameObject.FindGameObjectWithTag ("Player").transform;
		Transform vPosition = this.transform.GetChild (0);
		float dist = (Player.position - vPosition.position).sqrMagnitude;

		// Loop through each spawn position checking if it's further than the best position found so far.
		for (int i = 1; i < this.transform.childCount; i++) {
			Transform curPosition = this.transform.GetChild(i);
			// If it's further, vPosition gets updated...
			float curDist = (Player.position - curPosition.position).sqrMagnitude;
			if (curDist > dist) {
				dist = curDist;
				vPosition = this.transform.GetChild(i);
			}	
		}

		return vPosition.position;
	}
}
