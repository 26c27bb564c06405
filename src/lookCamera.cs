using UnityEngine;

public class lookCamera : MonoBehaviour {
    public Transform camera;
	// Use this for initialization
	void Start () {
        
       // Faces the camera only once, at start.
       transform.LookAt(camera);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
