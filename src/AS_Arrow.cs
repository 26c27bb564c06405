using UnityEngine;

/// <summary>
/// Both messages are empty, so this component adds no behaviour.
/// </summary>
public class AS_Arrow : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
