/*
 * Runs a main-menu screen as a state machine. Assigning the private state property resets
 * Time.timeScale to 1, then calls the Show method for the new state, which hides all buttons and
 * widgets and shows its own set; for Loading it starts loading the chosen map instead.
 * TemplateWidgets and TemplateButtons group the Inspector references those methods toggle. Start
 * finds the Levels component that ShowLoading needs. Of the click handlers, only play changes
 * state; the public State getter exposes the current one.
 */
using UnityEngine;

[System.Serializable]
public class TemplateWidgets
{
    public GameObject logo;
    public GameObject setting;
    public GameObject level;
    public GameObject mission;
    public GameObject weapon;
    public GameObject inApp;
}
[System.Serializable]
public class TemplateButtons
{
	public GameObject playButton;
	public GameObject settingButton;
	public GameObject backButton;
	public GameObject inAppButton;
}

public class UITemplateMenu : MonoBehaviour {
    
	public AssemblyType assemblyType;

	UITemplateMenuState st;

	public TemplateButtons templateButtons;

	public TemplateWidgets templateWidgets;
	Levels levels;
	
	public enum AssemblyType
	{
		paid,
		free
	}
	
	public enum UITemplateMenuState
	{
		Normal,
		Settings,
		ChooseLevel,
		ChooseMission,
        ChooseWeapon,
		InApp,
		Loading,
		Exit
	}

	UITemplateMenuState state
	{
		get{ return st; }
		set
		{
			// This runs before the switch, so every state change, Loading included, restores
			// normal game speed.
			Time.timeScale = 1;

			st = value;
			switch(st)
			{
			case UITemplateMenuState.Normal:
				ShowNormal();
				break;
			case UITemplateMenuState.Settings:
				ShowSettings();
				break;
			case UITemplateMenuState.ChooseLevel:
				ShowChooseLevel();
				break;
			case UITemplateMenuState.ChooseMission:
				ShowChooseMission();
				break;
            case UITemplateMenuState.ChooseWeapon:
                ShowChooseWeapon();
                break;
			case UITemplateMenuState.InApp:
				ShowInApp();
				break;
			case UITemplateMenuState.Loading:
				ShowLoading();
				break;
			}
		}
	}

    public UITemplateMenuState State
    {
        get
        {
            return state;
        }
    }

	// Use this for initialization
	void Start () 
	{
		if(levels == null)
		{
			if(!GameObject.Find("Levels"))
				CDebug.LogError("I can not find the level controller");
			else
				levels = GameObject.Find("Levels").GetComponent<Levels>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void ShowNormal()
	{
		DisableAllControls();
		
		templateButtons.settingButton.SetActive(true);
		
		templateButtons.playButton.SetActive(true);
		
		// The main screen shows the in-app button only in the free assembly type.
		if(assemblyType == AssemblyType.free)
			templateButtons.inAppButton.SetActive(true);
	}

	void ShowSettings()
	{
		DisableAllControls();
		
		templateButtons.backButton.SetActive(true);
		
		templateWidgets.setting.SetActive(true);
	}
	
	
	void ShowChooseLevel()
	{
		DisableAllControls();
		
		templateButtons.backButton.SetActive(true);

		templateWidgets.level.SetActive(true);
	}

	void ShowChooseMission()
	{
		DisableAllControls();
		
		templateButtons.backButton.SetActive(true);
		
		templateWidgets.mission.SetActive(true);
	}

    void ShowChooseWeapon()
    {
        DisableAllControls();

        templateButtons.backButton.SetActive(true);

        templateWidgets.weapon.SetActive(true);
    }

    void ShowInApp()
	{
		DisableAllControls();
		
		templateButtons.backButton.SetActive(true);
		
		templateWidgets.inApp.SetActive(true);
	}

	void ShowLoading ()
	{
		// The map is looked up in levels.level at index BraviLinetting.Map, which requires Start
		// to have found the Levels object first.
		CustomLevelLoader.LoadLevel(levels.level[BraviLinetting.Map].map);
	}

	/// <summary>
	/// Every Show method except ShowLoading calls this first, so only the new state's set stays
	/// visible. None of the Show methods switches the logo back on.
	/// </summary>
	void DisableAllControls()
	{
		templateButtons.playButton.SetActive(false);
		templateButtons.settingButton.SetActive(false);
		templateButtons.backButton.SetActive(false);
		templateButtons.inAppButton.SetActive(false);
		
		templateWidgets.logo.SetActive(false);
		templateWidgets.setting.SetActive(false);
		templateWidgets.level.SetActive(false);
		templateWidgets.mission.SetActive(false);
        templateWidgets.weapon.SetActive(false);
		templateWidgets.inApp.SetActive(false);
	}
	
	public void OnPlayButton_Click()
	{
		state = UITemplateMenuState.Loading;
	}

	public void OnBackButton_Click()
	{
	}

	public void OnSettingButton_Click()
	{
	}
	
	public void OnExitButton_Click()
	{
	}
}
