using UnityEngine;

public class jump : MonoBehaviour {
    public float speed;
    private bool jumps;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // After E is pressed the object keeps moving toward height 2000 on every frame.
        if (Input.GetKeyDown(KeyCode.E))
        {
            jumps = true;
        }

        if (jumps)
            transform.position = Vector3.Lerp(transform.position, new Vector3(transform.position.x, 2000, transform.position.z), speed);
	}
}
