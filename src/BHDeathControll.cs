/*
 * On the first OnDeath call, turns off the listed scripts and hides the listed interface groups.
 * While death stays true, Update puts any group's alpha back to zero if it is raised again.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHDeathControll : MonoBehaviour {

    /// <summary>
    /// Holds whichever instance ran Awake last.
    /// </summary>
    public static BHDeathControll instance;
    public bool death;
    public GameObject fpsCamera = null;

    public GameObject player = null;
    public MonoBehaviour[] scripts;
    public CanvasGroup[] EnableInterface;

    void Awake() {
        instance = this;
    }

	void Start () {
        
	}
	
	void Update () {
        if(death) {
            for (int i = 0; i < EnableInterface.Length; i++) {
                if (EnableInterface[i].alpha != 0) EnableInterface[i].alpha = 0;
            }
        }
	}

    public void OnDeath() {
        // The guard makes repeated calls do nothing once death is set.
        if (!death) {
            death = true;
            for (int i = 0; i < scripts.Length; i++) {
                scripts[i].enabled = false;
            }
            for (int i = 0; i < EnableInterface.Length; i++) {
                EnableInterface[i].alpha = 0;
            }
        }
    }
}
