/*
 * Drives the in-game HUD and the end-of-mission screens. Start hands this scene's pause button,
 * energy buttons and panels to NGameMenu.Instance and wires each button to its handler plus a
 * click sound, then works out the location index lvl from the scene name and the mission from
 * BraviLinetting.ThisLevel. WinEnabled and LossEnabled report that pair with the time played to
 * Voronki and open the matching panel. Restart, menu and next-level clicks first show an
 * interstitial ad when ads are not disabled and one is ready, and load the scene only once it
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BHTemplateUI : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so other scripts such as BHTutorialLevelLogic can reach WinEnabled through it;
	/// a later instance overwrites it.
	/// </summary>
	public static BHTemplateUI instance;

	[Header("Buttons") ]
	public GameObject pauseButton;
	public GameObject playBackButton;
	public GameObject nextLevelButton;
	public GameObject menuButton;
	public GameObject restartButton;
	public GameObject[] energyButton;
	public GameObject[] energyPlayBackButton;

	[Header("Panel")]	
	public GameObject PausePanel;
	public GameObject WinPanel;
	public GameObject LossPanel;
    public GameObject energyPanel;
    public GameObject ammoBackGround;

	private Levels level;

	private bool pause;

	[Header("Prefs")]
	public string[] playerPref;

	private int i;
	/// <summary>
	/// Location index set from the scene name in Start; it stays 0 for any scene name not listed
	/// there.
	/// </summary>
	private int lvl;
	/// <summary>
	/// Mission index, copied from BraviLinetting.ThisLevel when Start runs.
	/// </summary>
	private int mission;
	private int time;
	public GameObject needMoreStarsFlag;

	private void Awake () {
		instance = this;
	}

	void Start () {


		if(NGameMenu.Instance != null)
		{


			// The pause button is shown only when SwitchControls.IsWindowsMobile is set; otherwise
			// both the menu's button and this scene's button are hidden.
			if(!SwitchControls.IsWindowsMobile)
			{
				NGameMenu.Instance.pauseButton.SetActive(false);
				pauseButton.SetActive(false);



			}
			else
			{
				NGameMenu.Instance.pauseButton.SetActive(true);
				// From here on NGameMenu.Instance refers to this scene's pause button instead of
				// the one it held before.
				NGameMenu.Instance.pauseButton = pauseButton;
				pauseButton.GetComponent<Button>().onClick.AddListener(NGameMenu.Instance.OnPauseButton_Click);
				pauseButton.GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			}


			
			playBackButton.GetComponent<Button>().onClick.AddListener(NGameMenu.Instance.OnPlayBackButton_Click);
			playBackButton.GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			
			menuButton.GetComponent<Button>().onClick.AddListener(OnMenuButton_Click);
			menuButton.GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			
			restartButton.GetComponent<Button>().onClick.AddListener(OnRestartButton_Click);
			restartButton.GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			// The cast uses Unity's object test, so a missing or destroyed button is skipped
			// instead of throwing.
			if((bool)nextLevelButton)
			{
				int thisLevel = BraviLinetting.ThisLevel;
				// thisLevel is captured when Start runs, so the click advances from the level this
				// scene started on, even if BraviLinetting.ThisLevel changes later.
				nextLevelButton.GetComponent<Button>().onClick.AddListener(() => OnNextLevelButton_Click(thisLevel));
				nextLevelButton.GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			}
			
			for(int i = 0; i < energyButton.Length; i ++)
			{
				NGameMenu.Instance.energyButton = energyButton;
				energyButton[i].GetComponent<Button>().onClick.AddListener(NGameMenu.Instance.OnEnergyButton_Click);
				energyButton[i].GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			}
			
			for(int i = 0; i < energyPlayBackButton.Length; i ++)
			{
				NGameMenu.Instance.energyPlayBackButton = energyPlayBackButton;
				energyPlayBackButton[i].GetComponent<Button>().onClick.AddListener(NGameMenu.Instance.OnPlayBackButton_Click);
				energyPlayBackButton[i].GetComponent<Button>().onClick.AddListener(SoundPlayer.Instance.PlayClick);
			}
			
			// The panel NGameMenu held before is deactivated before the reference is swapped, so
			// it is not left active once the menu points at this scene's panel.
			if(NGameMenu.Instance.pausePanel)
			{
				NGameMenu.Instance.pausePanel.SetActive(false);
			}
			
			NGameMenu.Instance.pausePanel = PausePanel;
			
			if(NGameMenu.Instance.energyPanel)
			{
				NGameMenu.Instance.energyPanel.SetActive(false);
			}
			
			NGameMenu.Instance.energyPanel = energyPanel;
		}


		// Scene names map to lvl in pairs: Location01 and Location11 give 0 and 1, Location02 and
		// Location12 give 2 and 3, Location03 and Location13 give 4 and 5.
		string nameLvl = Application.loadedLevelName;
		if(nameLvl == "Location01")
		{
			lvl = 0;
		}
		if(nameLvl == "Location11")
		{
			lvl = 1;
		}
		if(nameLvl == "Location02")
		{
			lvl = 2;
		}
		if(nameLvl == "Location12")
		{
			lvl = 3;
		}
		if(nameLvl == "Location03")
		{
			lvl = 4;
		}
		if(nameLvl == "Location13")
		{
			lvl = 5;
		}


		mission = BraviLinetting.ThisLevel;

	}

	/// <summary>
	/// Totals the stars saved under each playerPref key and unlocks the next-level button when the
	/// total reaches three per mission index. Example: mission 2 needs 6 stars, so with 5 the
	/// button is disabled and needMoreStarsFlag is shown; mission 0 needs none.
	/// </summary>
	public void ActivateNextLevel () {

		int stars = 0;
		for (i = 0; i < playerPref.Length; i++) {
			stars += BraviLinetting.GetStars (playerPref [i]);
		}
		if (stars >= 3 * mission) {
			nextLevelButton.GetComponent<Button> ().interactable = true;
			needMoreStarsFlag.SetActive (false);
		} else {
			nextLevelButton.GetComponent<Button> ().interactable = false;
			needMoreStarsFlag.SetActive (true);
		}
	}

	/// <summary>
	/// Acts only while NGameMenu reports the Win state; in any other state the call does nothing.
	/// </summary>
	void NextLevel(){
		if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win) {
			NGameMenu.Instance.OnNextLevelButton_Click (); 
		}
	}

	void OnPlayButton_Click () 
	{
		CustomLevelLoader.LoadLevel (level.level [BraviLinetting.ThisLevel].map);
	}

	/// <summary>
	/// Only the exact string "Pause" shows the pause panel; any other value hides it.
	/// </summary>
	void PauseEnabled(string value)
	{
		bool bValue = value == "Pause" ? true : false;	
		PausePanel.SetActive(bValue);
	}

	public void WinEnabled()
	{
		// The mission timer counts down from the level limit, so the limit in seconds minus the
		// seconds left is the time played. Example: a 3-minute limit with 100 s left gives 80.
		time = BHLevelInfo.instance.location[BraviLinetting.Map].mission [BraviLinetting.ThisLevel].parametersLevel.time * 60 - (int)BHGameLogics.instance.timerWork.timeInSecondsP;
		Voronki.MissionDone (lvl, mission, time);
		// The panel follows this component's enabled flag, so a disabled BHTemplateUI still
		// reports the win but sets the panel inactive.
		WinPanel.SetActive(this.enabled);
        ammoBackGround.SetActive(false);
	}

	public void LossEnabled()
	{
		// Same time played as in WinEnabled, here reported to Voronki as a failure.
		time = BHLevelInfo.instance.location[BraviLinetting.Map].mission [BraviLinetting.ThisLevel].parametersLevel.time * 60 - (int)BHGameLogics.instance.timerWork.timeInSecondsP;
		Voronki.MissionFailed (lvl, mission, time);
		LossPanel.SetActive(this.enabled);
        ammoBackGround.SetActive(false);
	}

	public void OnRestartButton_Click()
	{
		// With limited energy the level reloads only when EnergyControll.Energy returns true; with
		// infinite energy it reloads without that check.
		if ( !BraviLinetting.InfinityEnergy )
		{
			print("OnRestartButton_Click");
			bool bEnedyEnabled =  EnergyControll.Energy();
			if (bEnedyEnabled)
			{
				LoadLevel();
			}
		}
		else LoadLevel();
	}	

	/// <summary>
	/// Reloads the current scene, first showing an interstitial if ads are not disabled and one is
	/// ready; in that case the reload waits for the Closed event.
	/// </summary>
	public void LoadLevel()
	{
		if(!AMEvents.Ad.Banner.IsAdDisabled())
		{
			if (AMEvents.Ad.Interstitial.IsCommercialReady())
			{
				AMEvents.Ad.Interstitial.Show();
				AMEvents.Ad.Interstitial.Closed += LoadLevelAfterVideo;
			}
			else
			{
				CustomInfoLevelLoader.LoadLevel(Application.loadedLevelName);
			}
		}
		else
		{
			CustomInfoLevelLoader.LoadLevel(Application.loadedLevelName);
		}

	}
	void LoadLevelAfterVideo()
	{
		// Unsubscribing first makes this handler run once per ad, so a later interstitial closing
		// does not trigger another reload.
		AMEvents.Ad.Interstitial.Closed -= LoadLevelAfterVideo;
		CustomInfoLevelLoader.LoadLevel(Application.loadedLevelName);
	}
	public void OnMenuButton_Click()
	{
                if(!AMEvents.Ad.Banner.IsAdDisabled())
                {
                        if (AMEvents.Ad.Interstitial.IsCommercialReady())
                        {
                                AMEvents.Ad.Interstitial.Show(); 
                                AMEvents.Ad.Interstitial.Closed += OnMenuButton_ClickAfterVideo;
                        }
                        else
                        {
                                CustomLevelLoader.LoadLevel("MainMenu");
                        }
                }
                else
                {
                        CustomLevelLoader.LoadLevel("MainMenu");
                }

			 
	}
	void OnMenuButton_ClickAfterVideo()
	{
		// Like LoadLevelAfterVideo, it detaches itself before loading the main menu.
		AMEvents.Ad.Interstitial.Closed -= OnMenuButton_ClickAfterVideo;
                CustomLevelLoader.LoadLevel("MainMenu");
	}

	/// <summary>
	/// Numbers 0 to 3 move on to the next mission, while 4 and above return to the main menu;
	/// playerPref needs at least number + 2 entries. Example: number 1 sets ThisLevel to 2 and the
	/// star key to playerPref[2], then reloads the active scene.
	/// </summary>
	private void OnNextLevelButton_Click (int number) {
		if (number < 4) {
			// The energy is checked first, so the mission changes only when the next level loads.
			bool bEnedyEnabled = EnergyControll.Energy ();
			if (bEnedyEnabled) {
				BraviLinetting.SetThisLevel (number + 1);
				BraviLinetting.SetStarsName (playerPref [number + 1]);
			}

			// With limited energy a failed check loads nothing and the click ends here; with
			// infinite energy the scene reloads whatever the check returned.
			if (!BraviLinetting.InfinityEnergy) {
				if (bEnedyEnabled) {
					if(!AMEvents.Ad.Banner.IsAdDisabled())
					{
						if (AMEvents.Ad.Interstitial.IsCommercialReady())
						{
							AMEvents.Ad.Interstitial.Show(); 
							AMEvents.Ad.Interstitial.Closed += OnNextLevelButton_ClickAfterVideo;
						}
						else
						{
							// The active scene is reloaded; what differs on the next load is
							// BraviLinetting.ThisLevel, set above.
							CustomLevelLoader.LoadLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
						}
					}
					else
					{
						CustomLevelLoader.LoadLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
					}
				}
			} else {

				if(!AMEvents.Ad.Banner.IsAdDisabled())
				{
					if (AMEvents.Ad.Interstitial.IsCommercialReady())
					{
						AMEvents.Ad.Interstitial.Show(); 
						AMEvents.Ad.Interstitial.Closed += OnNextLevelButton_ClickAfterVideo;
					}
					else
					{
						CustomLevelLoader.LoadLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
					}
				}
				else
				{
					CustomLevelLoader.LoadLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
				}
			}
		} else {

			if(!AMEvents.Ad.Banner.IsAdDisabled())
			{
				if (AMEvents.Ad.Interstitial.IsCommercialReady())
				{
					AMEvents.Ad.Interstitial.Show(); 
					// After the last mission the ad's close leads to the main menu through the
					// menu handler, not to a reload.
					AMEvents.Ad.Interstitial.Closed += OnMenuButton_ClickAfterVideo;
				}
				else
				{
					CustomLevelLoader.LoadLevel("MainMenu");
				}
			}
			else
			{
				CustomLevelLoader.LoadLevel("MainMenu");
			}
		}
	}

	void OnNextLevelButton_ClickAfterVideo()
	{
		// Detaches itself before loading, so it runs once for this ad.
		AMEvents.Ad.Interstitial.Closed -= OnNextLevelButton_ClickAfterVideo;
		CustomLevelLoader.LoadLevel(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

	}

	void OnDisable()
	{
		BHEventAggregator.gameState.RemoveListener(PauseEnabled);	
	}
	
}
