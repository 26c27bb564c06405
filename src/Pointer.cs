using UnityEngine;

/// <summary>
/// Holds flags only; other scripts read and set them.
/// </summary>
public class Pointer : MonoBehaviour {

	/// <summary>
	/// Unity serializes these, so Inspector values override false.
	/// </summary>
	public bool spawn = false;
	public bool move = false;

	void Awake(){

	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
