using UnityEngine;

public class kostil : MonoBehaviour {
public static bool destroyNewInstances = false;
	// Use this for initialization
	void Awake () {
	 // When the static flag is set, any new instance is destroyed as soon as it wakes.
	 if(destroyNewInstances)
	     Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
