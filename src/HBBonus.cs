using UnityEngine;

public class HBBonus : MonoBehaviour {

    public float ActiveTime;
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void DisableBonus()
    {
        // Unlike a coroutine, Invoke still fires after deactivation, so the bonus returns after
        // ActiveTime seconds.
        Invoke("EnabledBonus", ActiveTime);

        SoundPlayer.Instance.Play("bonus",1f);

        this.gameObject.SetActive(false);
    }
    void EnabledBonus()
    {
        this.gameObject.SetActive(true);
    }
}
