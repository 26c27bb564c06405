using UnityEngine;

/// <summary>
/// Placeholder menu component with no behaviour.
/// </summary>
public class BHMenuManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
