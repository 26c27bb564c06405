using UnityEngine;

public class kostil : MonoBehaviour {
public static bool kostilinakostilinaeuuu = false;
	// Use this for initialization
	void Awake () {
	 // When the static flag is set, any new instance is destroyed as soon as it wakes.
	 if(kostilinakostilinaeuuu)
	     Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
