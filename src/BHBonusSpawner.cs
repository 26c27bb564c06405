using UnityEngine;

/// <summary>
/// Holds spawn points and bonus prefabs set as public fields.
/// </summary>
public class BHBonusSpawner : MonoBehaviour {

	public Transform[] point_1;
	public Transform[] point_2;
	public GameObject bonus_1;
	public GameObject bonus_2;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SpawnBonus() {
	
	}
}
