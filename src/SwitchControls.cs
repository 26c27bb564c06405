using UnityEngine;
using UnityEngine.UI;

public class SwitchControls : MonoBehaviour {

    private bool isTutorCompleted {
        get{ return PlayerPrefsHelper.GetBool("WindowsTutor"); } }
    public static bool IsWindowsMobile {
        get {
			#if UNITY_ANDROID || UNITY_WP8 || UNITY_IOS
				return true;
			#else
			return false;
			#endif
        }
    }

    public static SwitchControls Instance;

    GameObject Player;
	FPSInputController PCControls;
	FPSInputMobileController MobileControls;

    public GameObject MobileGUI;
    public GameObject ControlsObj;

    public GameObject Keyboard;
	[Header("Sensivity")]
    public Slider sensivitySlider;
	float sens;

    void Awake()
    {
        Tutorial();
        if(Instance==null)
			Instance = this;
    }

	// Use this for initialization
	void Start () 
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		PCControls = Player.GetComponent<FPSInputController> ();
		MobileControls = Player.GetComponent<FPSInputMobileController> ();
		PCControls.enabled = !IsWindowsMobile;
		MobileControls.enabled = IsWindowsMobile;
		MobileGUI.SetActive (IsWindowsMobile);
		sensivitySlider.value = PlayerPrefsHelper.GetFloat ("Sensivity");
	}
	
	// Update is called once per frame
	void Update () 
	{
        Tutorial();
	}

    void Tutorial()
    {
        if (Keyboard != null)
        {
            if (IsWindowsMobile || isTutorCompleted == true)
            {
                Destroy(Keyboard);
            }
            else
            {               
                if (Input.anyKeyDown)
                {
                    Destroy(Keyboard);
                    PlayerPrefsHelper.SetBool("WindowsTutor", true);
                }
            }
        }
    }

	public void ChangeSensivity()
	{
		sens = sensivitySlider.value;
		Player.GetComponent<CrossPlatformAutoSensitivity>().ChangeSliderInGame(sens);
	}
}
