/*
 * Runs the three-step selection screen: level, mission, then weapon. Setting the private state
 * property switches the current step and resets the back button. Update fades each panel's
 * CanvasGroup toward 1 when its step is current and toward 0 otherwise. Mission buttons and
 * OnWeaponButton_Click advance, the back button steps back one stage or leaves for the menu scene,
 * and the play button loads the game scene picked by BraviLinetting.Map.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TemplateSelectionUI : MonoBehaviour {
	public enum UITemplateSelectionState 
	{
		LevelSelection,
		MissionSelection,
		WeaponSelection
	}

	public static TemplateSelectionUI instance;

	[Header("Panels") ]
	
	public CanvasGroup LevelSelectionPanel;
	public CanvasGroup MissionSelectionPanel;
	public CanvasGroup WeaponSelectionPanel;

	/// <summary>
	/// Alpha change per frame for every panel fade; 0.05 takes a panel from 0 to 1 in 20 frames,
	/// and MoveTowards never overshoots.
	/// </summary>
	public float alpha;

	[Header("Buttons") ]

	public GameObject backButton;
	public GameObject playButton; 
	public GameObject[] SelectLocationButtons;
	public GameObject[] SelectMissionButtons;

	public string MenuLevelName;
	public string[] GameLevelName;

	private UITemplateSelectionState st;

	/// <summary>
	/// Every assignment reruns the matching Show method, even when the value does not change.
	/// </summary>
	UITemplateSelectionState state
	{
		get { return st; }
		set
		{
			st = value;
			switch (st)
			{
			
			case UITemplateSelectionState.LevelSelection:
				ShowLevelPanel ();
				break;
			
			case UITemplateSelectionState.MissionSelection:
				ShowMissionPanel();
				break;
			
			case UITemplateSelectionState.WeaponSelection:
				ShowWeaponPanel();
				break;
			}
		}
	}

	public UITemplateSelectionState State
	{
		get {return state;}
	}

	void Awake () 
	{
		instance = this;
		BraviLinetting.ReadPrefs ();
	}

	void Start () 
	{
		backButton.GetComponent<Button>().onClick.AddListener(OnBackButton_Click);
		playButton.GetComponent<Button>().onClick.AddListener(OnLoadGame);	
		
		for(int i = 0; i < SelectMissionButtons.Length ; i ++)
		{
			SelectMissionButtons[i].GetComponent<Button>().onClick.AddListener(OnWeaponButton_Click);
		}
		
		
		// Start ends in LevelSelection, so that panel fades in first.
		OnLevelButton_Click();

	}
	
	void Update()
	{	
		
		
		if(state == UITemplateSelectionState.LevelSelection)
		{
			if(LevelSelectionPanel.alpha < 1)
			{
				LevelSelectionPanel.alpha = Mathf.MoveTowards(LevelSelectionPanel.alpha, 1, alpha);
				
				// The panel is activated on the first frame of its fade-in, so it is visible while
				// the alpha climbs.
				if(!LevelSelectionPanel.gameObject.activeSelf)
				{
					LevelSelectionPanel.gameObject.SetActive(true);
				}
				
			}
			
		}
		else
		{
			if(LevelSelectionPanel.alpha > 0)
			{
				LevelSelectionPanel.alpha = Mathf.MoveTowards(LevelSelectionPanel.alpha, 0, alpha);
				
				// Deactivated on the first frame of its fade-out; the alpha still keeps stepping
				// to 0 on later frames, so a return starts from wherever it reached.
				if(LevelSelectionPanel.gameObject.activeSelf)
				{
					LevelSelectionPanel.gameObject.SetActive(false);
				}
				
			}
		}     
		
		
		if(state == UITemplateSelectionState.MissionSelection)
		{

			if(MissionSelectionPanel.alpha < 1)
			{
				MissionSelectionPanel.alpha = Mathf.MoveTowards(MissionSelectionPanel.alpha, 1, alpha);
				
				if(!MissionSelectionPanel.gameObject.activeSelf)
				{
					MissionSelectionPanel.gameObject.SetActive(true);
				}
				
			}
		}
		else
		{
			if(MissionSelectionPanel.alpha > 0)
			{
				MissionSelectionPanel.alpha = Mathf.MoveTowards(MissionSelectionPanel.alpha, 0, alpha);
				
				if(MissionSelectionPanel.gameObject.activeSelf)
				{
					MissionSelectionPanel.gameObject.SetActive(false);
				}
				
			}
		}    
		
		if(state == UITemplateSelectionState.WeaponSelection)
		{
			
			if(WeaponSelectionPanel.alpha < 1)
			{
				WeaponSelectionPanel.alpha = Mathf.MoveTowards(WeaponSelectionPanel.alpha, 1, alpha);
				
				if(!WeaponSelectionPanel.gameObject.activeSelf)
				{
					WeaponSelectionPanel.gameObject.SetActive(true);
				}
				
			}
		}
		else
		{
			if(WeaponSelectionPanel.alpha > 0)
			{
				WeaponSelectionPanel.alpha = Mathf.MoveTowards(WeaponSelectionPanel.alpha, 0, alpha);
				
				if(WeaponSelectionPanel.gameObject.activeSelf)
				{
					WeaponSelectionPanel.gameObject.SetActive(false);
				}
				
			}
		}    
		
	}

	void ShowLevelPanel () {
		DisabledAllComponent ();
		backButton.SetActive(true);
		

	}

	void ShowMissionPanel () {
		DisabledAllComponent();
		backButton.SetActive(true);
		

	}

	void ShowWeaponPanel () {
		DisabledAllComponent();
		backButton.SetActive(true);
		

	}

	/// <summary>
	/// Hides the back button; each Show method calls this first and then shows the button again.
	/// </summary>
	void DisabledAllComponent () {
		backButton.SetActive(false);
		
	}

	public void OnLevelButton_Click () 
	{
		state = UITemplateSelectionState.LevelSelection;	
	}

	public void OnMissionButton_Click () 
	{
		state = UITemplateSelectionState.MissionSelection;
	}

	public void OnWeaponButton_Click () 
	{	
		state = UITemplateSelectionState.WeaponSelection;
		SoundPlayer.Instance.PlayClick ();
	}

	public void OnLoadMenu()
	{
		CustomLevelLoader.LoadLevel(MenuLevelName);
	}

	public void OnLoadGame()
	{
		// GameLevelName needs an entry for every map index BraviLinetting.Map can hold.
		CustomLevelLoader.LoadLevel (GameLevelName [BraviLinetting.Map]);
	}

	public void OnBackButton_Click () 
	{
		// The checks run in order against the state as just updated, and this order keeps each
		// click to one step back: from WeaponSelection only the third check matches, and from
		// MissionSelection the new LevelSelection state matches none after it.
		if(state == UITemplateSelectionState.LevelSelection)
		{
			OnLoadMenu();
		}

		if(state == UITemplateSelectionState.MissionSelection)
		{
			OnLevelButton_Click();
		}
		
		if(state == UITemplateSelectionState.WeaponSelection)		
		{
			OnMissionButton_Click();
		}

		SoundPlayer.Instance.PlayClick ();
		
	}

}
