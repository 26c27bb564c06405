/*
 * Runs the main menu of a Unity scene built on NGUI widgets. The menu is a state machine:
 * assigning the private state property resets the time scale and calls a Show method, which hides
 * the controls through DisableAllControls and then turns on those that screen needs. Start finds
 * any unassigned widgets and enters Loading. On the first menu load it then waits for the
 * custom-code plugin callback and the localizer; on later loads it goes straight to ContinueLoad.
 * Update sends Escape presses to OnEscapeClick. The static NextLevel and NextLevelName pick the
 * scene that Play loads, and the static unlock helpers keep per-level flags through
 * PlayerPrefsHelper.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class NMenu:MonoBehaviour {

	// Basic
	public static NMenu Instance;

	public bool DebugMode = false;

	public bool UseKeyboardEvents = true;

	public bool HasSelectLevelMenu = false;
	public bool HasStatisticMenu = false;

	[Header ("Basic")] public bool CustomUI = false;
	public bool ShowExitButton = false;

	public delegate void InitEvent ();
	/// <summary>
	/// Starting with an empty lambda means OnCustomCodeLoaded can invoke the event with no
	/// subscribers without a null check.
	/// </summary>
	public event InitEvent OnInitComplete = () => {};

	// Widgets
	[Header ("Widgets")] public UIRoot TemplateRoot;
	public UIWidget TemplateWidget;
	public UIWidget UserWidget;
	public BannerSetup BannerSetter;

	// Components
	[Header ("Components")] public GameObject playButton;
	public GameObject exitButton;
	public GameObject backButton;
	public GameObject settingsButton;

	public GameObject soundEnabledButton;
	public GameObject musicEnabledButton;
	public GameObject soundDisabledButton;
	public GameObject musicDisabledButton;

	public GameObject LoadingLabel;
	public GameObject SettingsPanel;

	// SelectMenu
	[Header ("SelectMenu")] public GameObject SelectLevelPanel;
	
	// StatisticMenu
	[Header ("StatisticMenu")] public GameObject StatisticButton;
	public GameObject StatisticPanel;

	/// <summary>
	/// An offset from the current scene's build index, not an absolute index: with loadedLevel 2
	/// and NextLevel 1, Play loads scene 3.
	/// </summary>
	static int _nextLevel = 1;

	/// <summary>
	/// While empty, Play loads by the numeric offset; any other value takes priority over it.
	/// </summary>
	private static string _nextLevelName = string.Empty;

	// Method implementation
	//===========================================================
	// PUBLIC
	//===========================================================

	#region Static fields --------------------------------------

	public static int NextLevel {
		get {
			return _nextLevel;
		}
		// An offset whose scene (the current scene index plus it) cannot be loaded is logged and
		// dropped, and the previous value is kept.
		set {
			if (Application.CanStreamedLevelBeLoaded(Application.loadedLevel + value)) {
				_nextLevel = value;
			}
			else {
				CDebug.LogError(string.Format("Level {0} not found!", value));
			}
		}
	}

	public static string NextLevelName {
		get {
			return _nextLevelName;
		}

		set {
			// An empty value clears the name without a load check, which sends Play back to the
			// offset path.
			if (value != string.Empty) {
				if (Application.CanStreamedLevelBeLoaded(value)) {
					_nextLevelName = value;
				}
				else {
					CDebug.LogError(string.Format("Level {0} not found!", value));
				}
			}
			else {
				_nextLevelName = string.Empty;
			}
		}
	}

	/// <summary> All levels must unlock </summary>
	public static bool LockedLevels { get; set; }
	/// <summary> New unlocked levels will be open </summary>
	public static bool AutoUnlock { get; set; }


	/// <summary>
	/// Returns true once UnlockLevel has written to this key, and false for a key that was never
	/// set, since the default is 0.
	/// </summary>
	public static bool isLevelLocked(int number) {
		return PlayerPrefsHelper.GetInt("Level_unlocked_"+number, 0)>0;
	}

	public static bool isLevelLocked(string name) {
		return PlayerPrefsHelper.GetInt("Level_unlocked_"+name, 0)>0;
	}

	/// <summary>
	/// The int and string overloads share the "Level_unlocked_" prefix, so level 3 and the name "3"
	/// use the same key.
	/// </summary>
	public static void UnlockLevel(int number) {
		PlayerPrefsHelper.SetInt("Level_unlocked_"+number, 1);
	}

	public static void UnlockLevel(string name) {
		PlayerPrefsHelper.SetInt("Level_unlocked_"+name, 1);
	}

	#endregion

	#region Unity stuff ----------------------------------------

	void Awake() {
		if (Instance == null) {
			Instance = this;
		} else {
			// Destroy(this) removes only this component, not its GameObject.
			Destroy(this);
		}
	}

	void Start() {
		// Если есть меню со статистикой, то кнопка доступна
		if (HasStatisticMenu) {
			if (StatisticButton != null) {
				StatisticButton.SetActive(true);
			}
		} else {
			if (StatisticButton != null) {
				StatisticButton.SetActive(false);
			}
		}
		SetWidgets();
		BannerSetter.menuWidget.parent.gameObject.SetActive(true);

		// Called with false, it turns on every assigned button. The state still holds its default,
		// Normal, so neither of its Settings or Statistic branches runs here.
		DisableAllControls(false);

		UISprite[] spr = BannerSetter.menuWidget.GetComponentsInChildren<UISprite>();
		foreach (UISprite s in spr) {
			// Portrait screens (height greater than width) size sprites from their width;
			// landscape screens size them from their height.
			s.keepAspectRatio = Screen.height > Screen.width ? UIWidget.AspectRatioSource.BasedOnWidth : UIWidget.AspectRatioSource.BasedOnHeight;
		}

		UserSettings.ReadPrefs();

		// Loading hides all controls until the localizer reports it is ready.
		state = NMenuState.Loading;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// InitComplete is static, so it survives scene reloads. Later menu loads skip the plugin
		// wait and reach Normal only if Localizator.isInited is already true.
		if (!InitComplete) {
			StartCoroutine(WaitingForLocalizator());
			WaitForCustomCode();
		} else {
			ContinueLoad(false);
		}
		if (CustomUI) {
			TemplateWidget.gameObject.SetActive(false);
		}

	}

	void WaitForCustomCode() {
		if (DebugMode) {
			CDebug.Log("NMenu: Wait for CustomCode");
		}
		// The plugin calls OnCustomCodeLoaded when it is ready; the rest of the first-load setup
		// happens there.
		CustomCode.CustomResourcesManager.isInitPlugin(OnCustomCodeLoaded);
	}

	void OnCustomCodeLoaded() {
		if (DebugMode) {
			CDebug.Log("NMenu: CustomCode loaded");
		}
		if (NeedToCheckBuildParams) {
			CheckBuildParams();
		}
		// Init runs before ContinueLoad so that its isInited check can move the menu to Normal. If
		// that check fails, the WaitingForLocalizator coroutine does it later. InitComplete is set
		// only after the OnInitComplete handlers have run.
		Localizator.Init();
		ContinueLoad();
		OnInitComplete();
		InitComplete = true;
	}

	private void CheckBuildParams() {
		string bundle = AMConfigsParser.AMBuildParamsInside.bundle.Trim().ToLower();
		if (bundle == "mobi.dallator.template" || bundle == "test.test.test") {
			CDebug.LogError("FATAL ERROR: You need to provide valid am_builds.txt!");
		}
	}

	private void SetWidgets() {
		if (!TemplateRoot) {
			// With more than one UIRoot, TemplateRoot stays unassigned and the error is logged.
			// Otherwise the first root in the list is used, so at least one must exist.
			if (UIRoot.list.Count > 1) {
				CDebug.LogError("Several UI Root found! Set TemplateRoot in Inspector.");
			}
			else {
				TemplateRoot = UIRoot.list[0];
			}
		}
		if (!TemplateWidget) {
			TemplateWidget = LoadChildWidget("TemplateWidget");
		}
		if (!UserWidget) {
			UserWidget = LoadChildWidget("UserWidget");
		}
		if (!BannerSetter) {
			// Falls back to a BannerSetup on this same GameObject. Start and ContinueLoad use
			// BannerSetter without a null check.
			BannerSetter = GetComponent<BannerSetup>();
		}
		if (SettingsPanel) {
			SettingsPanel.SetActive(false);
		} else {
			if (!CustomUI) {
				CDebug.LogError("Settings panel not assigned!");
			}
		}
	}

	private UIWidget LoadChildWidget(string name) {
		// Transform.Find without a slash searches only direct children. A missing child, or no
		// TemplateRoot, returns null.
		Transform wgt = TemplateRoot ? TemplateRoot.transform.Find(name) : null;
		if (wgt) {
			return wgt.GetComponent<UIWidget>();
		} else {
			return null;
		}
	}

	private void ContinueLoad(bool first = true) {
		if (DebugMode) {
			if (first) {
				CDebug.Log("NMenu: Continue First Load");
			} else {
				CDebug.Log("NMenu: Continue Next Load");
			}
			
		}
		// Whether a banner is shown comes from the build parameters.
		bool set = AMConfigsParser.AMBuildParamsInside.hasBanner;
		if (DebugMode) {
			CDebug.Log("NMenu: Set banner to "+set);
		}
		BannerSetter.SetBanner(set);
		
		if (Localizator.isInited) {
				state = NMenuState.Normal;
				
		}
		if (UserWidget) {
			UserWidget.gameObject.SetActive(true);
		}
	}
	IEnumerator WaitingForLocalizator() {
		// Checks once per frame until the localizer is ready.
		while (!Localizator.isInited) {
			yield return null;
		}
		state = NMenuState.Normal;
	}

	/// <summary> Of course Init was here </summary>
	public static bool InitComplete;

	private bool NeedToCheckBuildParams = false;

	void Update() {

		CheckEscape();
		
		CheckMusic();
	}

	void CheckMusic() {

	}

	/// <summary>
	/// Set by Hide and HideAll and cleared by Show and ShowAll. While it is true, Escape is
	/// ignored.
	/// </summary>
	bool hidden = false;

	void CheckEscape() {
		if (hidden) {
			return;
		}
		
		// GetKeyDown is true only in the frame the key goes down, so holding Escape triggers once.
		if (UseKeyboardEvents && Input.GetKeyDown(KeyCode.Escape)) {
			OnEscapeClick();
		}
	}

	public void OnEscapeClick() {
		// From Normal, Escape quits the app except on iPhone. Each listed sub-screen returns to
		// Normal. Loading and Exit ignore Escape.
		if (state == NMenuState.Normal) {
			if (Application.platform != RuntimePlatform.IPhonePlayer) {
				OnExitButton_Click();
			}
		} else if (state == NMenuState.Settings) {
			state = NMenuState.Normal;
		} else if (state == NMenuState.Select) {
			state = NMenuState.Normal;
		} else if (state == NMenuState.Statistic) {
			state = NMenuState.Normal;
		} else if (state == NMenuState.InApp) {
			state = NMenuState.Normal;
		} else if (state == NMenuState.Energy) {
			state = NMenuState.Normal;
		} else if (state == NMenuState.Weapon) {
			state = NMenuState.Normal;
		} else if (state == NMenuState.Bag) {
			state = NMenuState.Normal;
		}
	}

	#region State Machine ----------------------------------

	/// <summary>
	/// Bag and Exit have no case in the state setter, so entering them only stores the value and
	/// shows nothing.
	/// </summary>
	public enum NMenuState
	{
		Normal, // Обычное
		Settings, // Настройки
		Select, // Выбор уровня
		Statistic, // Статистика
		InApp, // Магазин
		Bag, // Инвентарь
		Energy, // Энергия
		Loading, // Загрузка
		Weapon, // Оружие
		Exit, // Выход
	}

	NMenuState st;

	private NMenuState state {
		get {
			return st;
		}
		set {
			// Every transition resets timeScale to 1, including a transition into the same state.
			Time.timeScale = 1;
			// The new value is stored before the Show call so that DisableAllControls, which reads
			// state, sees the screen being entered.
			st = value;
			switch (st) {
				case NMenuState.Normal:
				ShowNormal();
				break;
				case NMenuState.Settings:
				ShowSettings();
				break;
				case NMenuState.Select:
				ShowSelect();
				break;
				case NMenuState.Statistic:
				ShowStatistic();
				break;
				case NMenuState.InApp:
				ShowInApp();
				break;
				case NMenuState.Energy:
				ShowEnergy();
				break;
				case NMenuState.Weapon:
				ShowWeapon();
				break;
				case NMenuState.Loading:
				ShowLoading();
				break;
				default:
				break;
			}
		}
	}

	public NMenuState State {
		get {
			return state;
		}
	}

	#endregion

	private void ShowNormal() {
		// Hides everything first, then turns the main buttons back on one by one.
		DisableAllControls(true);
		
		if (SettingsPanel) {
			SettingsPanel.SetActive(false);
			if (StatisticPanel != null) {
				StatisticPanel.SetActive(false);
			}
			if (SelectLevelPanel != null) {
				SelectLevelPanel.SetActive(false);
			}
		}
		if (playButton) {
			playButton.SetActive(true);
		}
		// Если имеет кнопку и кнопка назначена
		if (HasStatisticMenu) {
			if (StatisticButton != null) {
				StatisticButton.SetActive(true);
			}
		}
		// The exit button appears only off iPhone and only when ShowExitButton is set.
		if (Application.platform != RuntimePlatform.IPhonePlayer
		    && ShowExitButton) {
			exitButton.SetActive(true);
		}
		if (settingsButton) {
			settingsButton.SetActive(true);
		}
	}

	void ShowSelect() {
		DisableAllControls(true);
		if (SelectLevelPanel != null) {
			SelectLevelPanel.SetActive(true);
		}
		backButton.SetActive(true);
	}

	void ShowStatistic() {
		DisableAllControls(true);
		StatisticPanel.SetActive(true);
		backButton.SetActive(true);
	}

	void ShowInApp() {
		DisableAllControls(true);
		backButton.SetActive(true);
	}

	void ShowEnergy() {
		DisableAllControls(true);
		backButton.SetActive(true);
	}

	void ShowSettings() {
		DisableAllControls(true);
		// DisableAllControls just hid both buttons of each sound and music pair. The two Switch
		// calls then show the one that matches the current UserSettings.
		SettingsPanel.SetActive(true);
		backButton.SetActive(true);

		SwitchSoundButton();
		SwitchMusicButton();
	}

	void ShowWeapon() {
		DisableAllControls(true);
		backButton.SetActive(true);
	}

	void ShowLoading() {
		DisableAllControls(true);
	}

	void SwitchSoundButton() {
		soundEnabledButton.SetActive(UserSettings.SoundEnabled);
		soundDisabledButton.SetActive(!UserSettings.SoundEnabled);
	}

	void SwitchMusicButton() {
		musicEnabledButton.SetActive(UserSettings.MusicEnabled);
		musicDisabledButton.SetActive(!UserSettings.MusicEnabled);
	}

	/// <summary>
	/// Passing true hides the buttons and passing false shows them. The Statistic, SelectLevel and
	/// Settings panels are hidden in both cases, so callers that need a panel turn it on
	/// afterwards.
	/// </summary>
	public void DisableAllControls(bool disable = true) {
		if (playButton) {
			playButton.SetActive(!disable);
		}
		if (ShowExitButton) {
			exitButton.SetActive(!disable);
		}
		if (StatisticPanel != null) {
			StatisticPanel.SetActive(false);
		}
		if (SelectLevelPanel != null) {
			SelectLevelPanel.SetActive(false);
		}
		if (backButton) {
			backButton.SetActive(!disable);
		}
		if (soundEnabledButton) {
			soundEnabledButton.SetActive(!disable);
		}
		if (musicEnabledButton) {
			musicEnabledButton.SetActive(!disable);
		}
		if (soundDisabledButton) {
			soundDisabledButton.SetActive(!disable);
		}
		if (musicDisabledButton) {
			musicDisabledButton.SetActive(!disable);
		}
		if (LoadingLabel) {
			LoadingLabel.SetActive(!disable);
		}

		if (SettingsPanel) {
			SettingsPanel.SetActive(false);
		}
		
		// В случае мест где надо убирать одну кнопку. Если нет кнопки, показыать её.
		if (state == NMenuState.Settings) {
			if (settingsButton) {
				settingsButton.SetActive(false);
			} else {
				if (settingsButton) {
					settingsButton.SetActive(true);
				}
			}
		}
		if (state == NMenuState.Statistic) {
			if (StatisticButton) {
				StatisticButton.SetActive(false);
			} else {
				if (StatisticButton) {
					StatisticButton.SetActive(true);
				}
			}
		}
		
	}

	#region Button events ----------------------------------

	void LoadNewLevel() {
		// A set scene name wins over the numeric offset, the same rule that OnPlayButton_Click
		// follows.
		if (NextLevelName != string.Empty) {
			CustomLevelLoader.LoadLevel(NextLevelName);
		}
		else {
			CustomLevelLoader.LoadLevel(Application.loadedLevel + NextLevel);
		}
	}

	public void OnPlayButton_Click() {
		// With a level-select menu, the first Play click from Normal only opens Select. A Play
		// click from any other state, such as inside Select, enters Loading and loads the next
		// level.
		if (HasSelectLevelMenu && state == NMenuState.Normal) {
			state = NMenuState.Select;
		} else {
			state = NMenuState.Loading;
			if (NextLevelName != string.Empty) {
				CustomLevelLoader.LoadLevel(NextLevelName);
			}
			else {
				CustomLevelLoader.LoadLevel(Application.loadedLevel + NextLevel);
			}
		}
	}

	public void OnSettingsButton_Click() {
		state = NMenuState.Settings;
	}

	public void OnExitButton_Click() {
		Application.Quit();
	}

	public void OnBackButton_Click() {
		state = NMenuState.Normal;
	}

	public void OnStatisticButton_Click() {
		state = NMenuState.Statistic;
	}

	public void OnCoinButton_Click() {
        // The store screen opens only after the store manager reports it is initialised. Otherwise
        // the no-connection event fires with true.
        if (DDDStoreManager.Instance.inited)
        {
            state = NMenuState.InApp;
        }
        else {
            NoConnectPanel.noconectevent.Invoke(true);
        }
	}

	public void OnEnergyButton_Click() {
		state = NMenuState.Energy;
	}

	public void OnWeaponButton_Click() {
		state = NMenuState.Weapon;
	}

	public void OnSoundEnabledButton_Click() {
		// Clicking the button shown for "enabled" turns sound off, then shows the other button of
		// the pair.
		UserSettings.SetSoundEnabled(false);
		SwitchSoundButton();
	}

	public void OnMusicEnabledButton_Click() {
		UserSettings.SetMusicEnabled(false);
		SwitchMusicButton();
	}

	public void OnSoundDisabledButton_Click() {
		UserSettings.SetSoundEnabled(true);
		SwitchSoundButton();
	}

	public void OnMusicDisabledButton_Click() {
		UserSettings.SetMusicEnabled(true);
		SwitchMusicButton();
	}

#endregion

	// Menu Hiding

	/// <summary> Hides all banners,settings button and user's ui </summary>
	public void HideAll() {
		// Besides hiding the widgets, this sets hidden, which stops Escape handling in Update.
		TemplateWidget.gameObject.SetActive(false);
		UserWidget.gameObject.SetActive(false);
		hidden = true;
	}

	/// <summary> Hides settings button and banners</summary>
	public void Hide() {
		TemplateWidget.gameObject.SetActive(false);
		hidden = true;
	}

	/// <summary> Shows all banners,settings button and user's ui </summary>
	public void ShowAll() {
		if (!CustomUI) {
			// With CustomUI, the template widget stays hidden, matching what Start does.
			TemplateWidget.gameObject.SetActive(true);
		}
		UserWidget.gameObject.SetActive(true);
		hidden = false;
	}

	/// <summary> Shows settings button and banners</summary>
	public void Show() {
		if (!CustomUI) {
			TemplateWidget.gameObject.SetActive(true);
		}
		hidden = false;
	}

	#endregion
}
