using UnityEngine;

public class lookAt : MonoBehaviour {
    GameObject player;
	// Use this for initialization
	void Start () {
       if(!player)
            player = GameObject.FindWithTag("Player");
        // The object lives for 1.5 s, turning toward the player and rising 0.005 units per frame.
        Destroy(gameObject,1.5f);
	}
	
	// Update is called once per frame
	void Update () {
	   // Needs an object tagged Player; without one, player stays null and this line throws.
	   transform.LookAt(player.transform.position);
       transform.position = new Vector3(transform.position.x, transform.position.y + 0.005f, transform.position.z);
	}
}
