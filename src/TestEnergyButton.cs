using UnityEngine;

/// <summary>
/// Space presses this object's Button so it can be triggered from the keyboard.
/// </summary>
public class TestEnergyButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Space))
			GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
	}
}
