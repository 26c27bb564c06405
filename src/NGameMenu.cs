/*
 * Runs the in-game menu of a level as a small state machine: every assignment to the private state
 * property sets Time.timeScale, switches which panels are visible and raises the static NEvent
 * with the new state. Player input (the Escape key and the public button handlers), game results
 * (OnWon, OnLost) and outside pause sources (application pause, ad and pause events subscribed in
 * Awake) all end up assigning that property, mostly through OnEscapeClick. Pauses forced from
 * outside are marked by force_pause so that a matching resume event can undo them, and a timer in
 * Update clears that mark. Leaving the level always goes through the Loading state and then
 * CustomLevelLoader.
 */
using UnityEngine;
using LoaderCore;
using Boomlagoon.JSON;

public class NGameMenu : MonoBehaviour
{ 
	/// <summary>
	/// Общая настройка
	/// </summary>
    public static NGameMenu Instance;
	/// <summary>
	/// When set, state changes, time-scale changes and handler setup are written to CDebug.
	/// </summary>
	public bool DebugMode = false;
	public bool ShowPauseButtonInEditor = true;
	public bool UseKeyboardEvents = true;

	[Header ("Parameters")]
    public float winTimeScale = 0.5f;
    public float lossTimeScale = 0.5f;

	public enum NGameMenuState {
		Normal, Pause, Win, Loss, Energy, Loading
	}
	
	/// <summary>
	/// State held before the latest assignment; Energy uses it to return to whichever state it was
	/// opened from.
	/// </summary>
	private NGameMenuState lastState;
	
	private NGameMenuState st;

	/// <summary>
	/// Every assignment, even to the current value, runs the whole switch and fires NEvent. The
	/// local LastState and the field lastState both get the old value. When a pause ends, the local
	/// copy makes it cancel any pending delayed ForcePause, so one queued before the player resumed
	/// cannot pause the game again.
	/// </summary>
	private NGameMenuState state
	{
		get { return st; }
		set
		{
			NGameMenuState LastState = st;
            if (DebugMode)
            {
                CDebug.Log("Change NGameMenu State to " + value + " (from " + st + ")");
            }
			lastState = State;
			st = value;
			
			switch (st)
			{
				case NGameMenuState.Normal:
					if (LastState == NGameMenuState.Pause)
                    {
                        CancelInvoke ("ForcePause");
                    }
					
					// TIME SCALE
					Time.timeScale = 1.0f;
                    if (DebugMode)
                    {
                        CDebug.Log("TimeScale changed to " + Time.timeScale);
                    }
					
					ShowNormal();
				break;
				
				case NGameMenuState.Pause:
					// Stored before zeroing; the Normal branch always sets 1 and does not read it
					// back.
					cachedTimeScale = Time.timeScale;
					
					// TIME SCALE
					Time.timeScale = 0f;
                    if (DebugMode)
                    {
                        CDebug.Log("TimeScale changed to " + Time.timeScale);
                    }
					
					ShowPause();
				break;
				
				case NGameMenuState.Energy:
					Time.timeScale = 0f;

						// Without an initialised store no energy panel is shown: time stays
						// stopped, the previous panels stay up and a no-connection message is
						// requested instead.
						if(DDDStoreManager.Instance.inited) ShowEnergy();
						else BHInAppStoreManager.instance.ShowNoConnect();
				break;

				case NGameMenuState.Win:
					Time.timeScale = winTimeScale;
					
					ShowWin();
				break;
				
				case NGameMenuState.Loss:
                    Time.timeScale = lossTimeScale;
					
					ShowLoss();
				break;

				case NGameMenuState.Loading:
					Time.timeScale = 0f;
					
					ShowLoading();
				break;
			}
			
			// Static event, so subscribers get every change raised by any menu instance.
			NEvent.Invoke(st);
		}
	}
	
	/// <summary>
	/// Read-only from outside; changes go through the public handlers and OnWon/OnLost.
	/// </summary>
	public NGameMenuState State
	{
		get { return state; }
	}
	
	public int NextLevel
	{
		get
		{
			return _nextLevel;
		}
		// An index that cannot be streamed is rejected with an error and the previous value stays.
		// Start may also write _nextLevel directly, without this check.
		set
		{
			if (Application.CanStreamedLevelBeLoaded(value))
			{
				_nextLevel = value;				
			}
			else
			{
				CDebug.LogError(string.Format("Level {0} not found!", value));
			}
		}
	}
	
	private string _nextLevelName = string.Empty;
	
	public string NextLevelName
	{
		get
		{
			return _nextLevelName;
		}
		set
		{
			// An empty name clears the override so OnNextLevelButton_Click falls back to
			// NextLevel; a non-empty name is kept only if it can be loaded.
			if (value != string.Empty)
			{
				if (Application.CanStreamedLevelBeLoaded(value))
				{
					_nextLevelName = value;
				}
				else
				{
					CDebug.LogError(string.Format("Level {0} not found!", value));
				}				
			}
			else
			{
				_nextLevelName = string.Empty;
			}
		}
	}

	
	/// <summary>
	/// True for the Windows and macOS editor, player and web player; Awake uses it to turn off the
	/// pause button outside the editor on these platforms.
	/// </summary>
	public bool IsStandalone
	{
		get
		{
			return Application.platform == RuntimePlatform.WindowsEditor ||
				Application.platform == RuntimePlatform.WindowsPlayer ||
				Application.platform == RuntimePlatform.OSXEditor ||
				Application.platform == RuntimePlatform.OSXPlayer ||
				Application.platform == RuntimePlatform.OSXWebPlayer ||
			    Application.platform == RuntimePlatform.WindowsWebPlayer;
		}
	}
	
	public static NGameMenuStateEvent NEvent = new NGameMenuStateEvent();

	public string LevelMode = "Standard";
	
	/// <summary>
	/// Взаимодействие с командой паузы
	/// </summary>
	[Header ("Pause Events")]
	public bool EventAppPause = true;
	/// <summary>
	/// Together with EventAppPause, these flags are read in both Subscribe and Unsubscribe, so they
	/// need the same values at destroy time as in Awake for each added handler to be removed.
	/// </summary>
	public bool UnityAppPause = true;
	public bool EditorPause = true;
	public bool BannerClickPause = true;
	public bool FullscreenShowPause = true;
	/// <summary>
	/// Seconds of Time.deltaTime after which UpdateForcePause clears a forced pause's mark.
	/// </summary>
	private float force_pause_time = 1.5f;


	/// <summary>
	/// Относится к корневому UI игры 
	/// </summary>
	[Header ("Widgets")]
	public UIRoot TemplateRoot;
	public UIWidget TemplateWidget;
	public UIWidget UserWidget;
	public BannerSetup BannerSetter;

	/// <summary>
	/// Относящееся к шаблонному UI 
	/// </summary>
	[Header ("Components")]
	public GameObject pauseButton;
	/// <summary>
	/// Null entries are skipped, but the arrays themselves are read without a check.
	/// </summary>
	public GameObject[] energyButton;
	public GameObject[] energyPlayBackButton;
	
	/// <summary>
	/// pausePanel, energyPanel and energyControll may be left empty; pauseButton, winPanel,
	/// lossLabel, controlWidget and notifyWidget are used unchecked in every panel switch.
	/// </summary>
	public GameObject pausePanel;
	public GameObject winPanel;
	public GameObject lossLabel;
    public GameObject energyPanel;
    public GameObject energyControll;
    public GameObject controlWidget;
    public GameObject notifyWidget;
	
	[Header ("Basic")]
	public bool CustomUI;
		
		
	private int _nextLevel;
	
	/// <summary>
	/// Set by Hide and HideAll; while true the Escape key is ignored.
	/// </summary>
	private bool hidden = false;
	
	float cachedTimeScale = 1.0f;
	
	private bool showPauseButton = true;
	
	public bool AutoResume;
	
	/// <summary>
	/// True from a forced pause until ForceResume or until force_pause_time of scaled time has
	/// passed; while true, further delayed ForcePause requests are not queued.
	/// </summary>
	private bool force_pause = false;
	private float force_pause_timer = 0f;
	
	private bool app_pause = false;
	
	#region State

	/// <summary>
	/// The first instance becomes the singleton; a later one removes only this component, since
	/// Destroy(this) leaves its GameObject. The loader check runs here, so a pause the loader
	/// requested is queued before Start.
	/// </summary>
	void Awake ()
	{
		if (Instance == null) 
		{
			Instance = this;

			if (Application.isEditor)
            {
                showPauseButton = ShowPauseButtonInEditor;
            }
			else if (IsStandalone)
            {
                showPauseButton = false;
            }

            Subscribe();

            // Вызывается только при загрузке нового лвла. Здесь баннер не видно.
            CheckBannerFromLoading();
		} 
		else
        {
            Destroy(this);
        }
	}

    void OnDestroy()
    {
        Unsubscribe();
    }

    /// <summary>
    /// Pauses at once, without the 0.1 s delay the event handlers use, when the app goes to the
    /// background.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if (status)
        {
            if (UnityAppPause || (Application.isEditor && EditorPause))
            {
                // Внутри проверка на DebugMode
                ForcePause();
            }
        }
    }

    /// <summary>
    /// Each handler is added only if its flag is set; AutoResume decides whether a resume event can
    /// undo a forced pause.
    /// </summary>
    void Subscribe()
    {
		if(DebugMode) CDebug.Log("Set Handlers");

        if (EventAppPause)
        {
            AMEvents.AMEvents.PauseEvent += HandlePauseEvent;

            if (DebugMode)
            {
                CDebug.Log("Set Pause Event Handler");
            }
        }

        if (AutoResume)
        {
            AMEvents.AMEvents.ResumeEvent += HandleResumeEvent;

            if (DebugMode)
            {
                CDebug.Log("Set Resume Event Handler");
            }
        }
		
        if (BannerClickPause)
        {
            AMEvents.Ad.CrossClicked += HandleBannerClick;

            if (DebugMode)
            {
                CDebug.Log("Set Banner Click Handler");
            }
        }

        if (FullscreenShowPause)
        {
			AMEvents.Ad.Interstitial.Impression += HandleInterstitialImpression;

            if (DebugMode)
            {
                CDebug.Log("Set Fullscreen Handler");
            }
        }
    }

    void Unsubscribe()
    {
        if (EventAppPause)
        {
            AMEvents.AMEvents.PauseEvent -= HandlePauseEvent;

            if (DebugMode)
            {
                CDebug.Log("Disable Pause Event Handler");
            }
        }

		if (AutoResume)
		{
			AMEvents.AMEvents.ResumeEvent -= HandleResumeEvent;
			
			if (DebugMode)
			{
				CDebug.Log("Disable Resume Event Handler");
			}
		}
        
        if (BannerClickPause)
        {
            AMEvents.Ad.CrossClicked -= HandleBannerClick;

            if (DebugMode)
            {
                CDebug.Log("Disable Banner Click Handler");
            }
        }

        if (FullscreenShowPause)
        {
			AMEvents.Ad.Interstitial.Impression -= HandleInterstitialImpression;

            if (DebugMode)
            {
                CDebug.Log("Disable Fullscreen Handler");
            }
        }
    }

    /// <summary>
    /// Invoke counts scaled time; in Normal the scale is 1, so it fires after 0.1 s. Several
    /// requests within that window can queue several invokes, but only the first finds force_pause
    /// false and pauses.
    /// </summary>
    void HandlePauseEvent()
    {
        if (DebugMode)
        {
            CDebug.Log("Handle Pause Event");
        }

        if (!force_pause)
        {
            // invoke для того чтобы обновились файлы
            Invoke("ForcePause", 0.1f);
        }
    }

    void HandleResumeEvent()
    {
        if (DebugMode)
        {
            CDebug.Log("Handle Resume Event");
        }

        if (force_pause)
        {
            ForceResume();
        }
    }
    
	/// <summary>
	/// Copies the loader's flags once per scene; NeedPause is cleared in HandleBannerFromLoading,
	/// so the loader's pause is requested only once.
	/// </summary>
	void CheckBannerFromLoading()
	{
		app_pause = CustomLevelLoader.AppPause;
		
		if(CustomLevelLoader.NeedPause){
            HandleBannerFromLoading();
        }
    }
	
	void HandleBannerFromLoading(){
		
        CustomLevelLoader.NeedPause = false;

        if (DebugMode)
        {
            CDebug.Log("HandleBannerFromLoading");
        }

        if (!force_pause)
        {
            // invoke для того чтобы обновились файлы
            Invoke("ForcePause", 0.1f);
        }
    }

    void HandleBannerClick()
    {
        if (DebugMode)
        {
            CDebug.Log("HandleBannerClick");
        }

        if (!force_pause)
        {
            // invoke для того чтобы обновились файлы
            Invoke("ForcePause", 0.1f);
        }
    }

    void HandleInterstitialImpression()
    {
		if (DebugMode)
		{
			CDebug.Log("HandleInterstitialImpression");
        }
		
        if (!force_pause)
        {
            // invoke для того чтобы обновились файлы
            Invoke("ForcePause", 0.1f);
        }
    }

    /// <summary>
    /// Acts only from Normal, so a request arriving while the player has paused or a result panel
    /// is up is dropped. OnEscapeClick then turns Normal into Pause exactly as the Escape key
    /// would.
    /// </summary>
    void ForcePause()
    {
        if (DebugMode)
        {
            CDebug.Log("ForcePause try call");
        }

		if (state == NGameMenuState.Normal && !force_pause)
        {
            if (DebugMode)
            {
                CDebug.Log("ForcePause called");
            }

            force_pause = true;
            force_pause_timer = 0f;

            // OnEscapeClick для того чтобы вызвалась нужная пауза
            OnEscapeClick();
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        { 
        }
    }

    /// <summary>
    /// Resumes only a pause this class forced; a pause the player opened has force_pause false and
    /// stays.
    /// </summary>
    void ForceResume()
    {
        if (DebugMode)
        {
            CDebug.Log("ForceResume try call");
        }

        if (state == NGameMenuState.Pause && force_pause)
        {
            if (DebugMode)
            {
                CDebug.Log("ForceResume called");
            }

            app_pause = false;
            force_pause = false;
            force_pause_timer = 0f;

            // OnEscapeClick для того чтобы вызвалась нужная пауза
            OnEscapeClick();
        }
    }

	void Update ()
	{		
		UpdateForcePause();

		CheckEscape();
		CheckMusic();
	}

	/// <summary>
	/// Time.deltaTime follows Time.timeScale, which Pause sets to 0, so the timer stands still
	/// while the forced pause lasts and a resume event can still undo it. After play resumes it
	/// counts normally and clears the mark after 1.5 s; until then new pause requests are ignored.
	/// </summary>
	void UpdateForcePause()
	{
        if (force_pause)
        {
            if (force_pause_timer < force_pause_time)
            {
                force_pause_timer += Time.deltaTime;
            }
            else
            {
                app_pause = false;
                force_pause = false;
            }
        }
	}
	float t = 0f;

	/// <summary>
	/// SetWidgets must run first, because BannerSetter may only be found there and is used below.
	/// </summary>
	void Start()
    {
        SetWidgets();

        DisableAllControls(false);

        // Portrait screens scale banner sprites by width; landscape and square screens scale them
        // by height.
        if (Screen.height > Screen.width)
        {
            UISprite[] banners = BannerSetter.menuWidget.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in banners)
            {
                sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            }
        }
        else
        {
            UISprite[] banners = BannerSetter.menuWidget.GetComponentsInChildren<UISprite>();
            foreach (UISprite sprite in banners)
            {
                sprite.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            }
        }

        // NeverSleep keeps the screen on during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        if (NMenu.AutoUnlock)
        {
            // Writes the field directly, skipping the loadability check of NextLevel; for example,
            // loaded level 3 makes the next level 4.
            _nextLevel = Application.loadedLevel + 1;
        }

        // Entering Normal runs ShowNormal, sets time scale to 1 and fires NEvent for listeners at
        // level start.
        state = NGameMenuState.Normal;

        BannerSetter.SetBanner();
        
		if (CustomUI)
		{
            TemplateWidget.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills only references left empty in the Inspector. The root is picked automatically only
    /// when exactly one UIRoot exists; with several it stays unset and an error is logged.
    /// </summary>
    void SetWidgets()
    {
        if (TemplateRoot == null)
        {
            if (UIRoot.list.Count > 1)
            {
                CDebug.LogError("Several UI Root found! Set TemplateRoot in Inspector.");
            }
            else
            {
                TemplateRoot = UIRoot.list[0];
            }
        }

        if (TemplateWidget == null)
        {
            TemplateWidget = LoadChildWidget("TemplateWidget");
        }

        if (UserWidget == null)
        {
            UserWidget = LoadChildWidget("UserWidget");
        }

        if (BannerSetter == null)
        {
            BannerSetter = GetComponent<BannerSetup>();
        }
    }

    /// <summary>
    /// Transform.Find with a plain name looks only at direct children of the root; the result is
    /// null if the child is not there.
    /// </summary>
    UIWidget LoadChildWidget(string name)
    {
        Transform child = TemplateRoot.transform.Find(name);
        
        if(child != null)
        {
            return child.GetComponent<UIWidget>();
        }

        return null;
    }

	
	void CheckMusic()
	{
    }

	void CheckEscape()
	{
		if (hidden) return;
		
		if (UseKeyboardEvents)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnEscapeClick();
            }
        }
	}
	
	/// <summary>
	/// Loading has no branch, so Escape does nothing while a level loads. From Win or Loss it
	/// leaves for the main menu. Energy returns to lastState: if it was opened from Pause, it goes
	/// back to Pause and time scale is zeroed again.
	/// </summary>
	void OnEscapeClick()
	{
        // game
        if (state == NGameMenuState.Normal)
        {
            state = NGameMenuState.Pause;
        }
        // pause
        else if (state == NGameMenuState.Pause)
        {
            state = NGameMenuState.Normal;
        }
        // loss | win
        else if (state == NGameMenuState.Loss || state == NGameMenuState.Win)
		{
			OnMenuButton_Click();
		}
        // energy
        else if (state == NGameMenuState.Energy)
        {
            state = lastState;
        }
	}
	
	/// <summary>
	/// Each Show method first hides everything and then turns on only its own parts, so no panel of
	/// the previous state stays visible.
	/// </summary>
	void ShowNormal()
	{
        DisableAllControls(true);

        pauseButton.SetActive(true);
        controlWidget.SetActive(true);
        notifyWidget.SetActive(true);
	}

	void ShowPause()
	{
        DisableAllControls(true);

        notifyWidget.SetActive(true);

        if (pausePanel != null)
        {
            pausePanel.SetActive(true);
        }

        for (int i = 0; i < energyButton.Length; i++)
		{
			if (energyButton[i] != null)
            {
                energyButton[i].transform.parent.gameObject.SetActive(true);
            }
		}

        if (energyControll != null)
        {
            energyControll.SetActive(true);
        }
	}

	/// <summary>
	/// The energy buttons are switched off here, and their parents stay hidden from
	/// DisableAllControls; the playback buttons are shown in their place.
	/// </summary>
	void ShowEnergy()
	{
        DisableAllControls(true);

        notifyWidget.SetActive(true);

        if (energyPanel != null)
        {
            energyPanel.SetActive(true);
        }

        for (int i = 0; i < energyPlayBackButton.Length; i++)
        {
            if (energyPlayBackButton[i] != null)
            {
                energyPlayBackButton[i].SetActive(true);
            }

        }
        for (int i = 0; i < energyButton.Length; i++)
        {
            if (energyButton[i] != null)
            {
                energyButton[i].SetActive(false);
            }
        }
        
        if (energyControll != null)
        {
            energyControll.SetActive(true);
        }
    }

	void ShowWin()
	{
        // Only Win reports to BraviLinetting; ShowLoss has no such call.
        BraviLinetting.State = TemplateMenuUI.NMenuState.Win;
		DisableAllControls(true);

		winPanel.SetActive(true);
        notifyWidget.SetActive(true);

        for (int i = 0; i < energyButton.Length; i++)
        {
            if(energyButton[i] != null)
            {
                energyButton[i].transform.parent.gameObject.SetActive(true);
            }
        }
        
        if (energyControll != null)
        {
            energyControll.SetActive(true);
        }
	}

	void ShowLoss()
	{
        DisableAllControls(true);

        lossLabel.SetActive(true);
        notifyWidget.SetActive(true);

        for (int i = 0; i < energyButton.Length; i++)
        {
            if(energyButton[i] != null)
            {
                energyButton[i].transform.parent.gameObject.SetActive(true);
            }
        }
        
        if (energyControll != null)
        {
            energyControll.SetActive(true);
        }
	}

	void ShowLoading()
	{
        DisableAllControls(true);
    }

	/// <summary>
	/// True hides every panel, false activates them. The pause button
	/// and playback buttons are always hidden. Each energy button is activated while its parent is
	/// hidden, so the Show methods only need to reactivate the parent.
	/// </summary>
	void DisableAllControls(bool disable = true)
	{
        pauseButton.SetActive(false);

        winPanel.SetActive(!disable);
        lossLabel.SetActive(!disable);

        controlWidget.SetActive(!disable);
        notifyWidget.SetActive(!disable);

        if (pausePanel != null)
        {
            pausePanel.SetActive(!disable);
        }

        if (energyPanel != null)
        {
            energyPanel.SetActive(!disable);
        }

        for (int i = 0; i < energyPlayBackButton.Length; i++)
        {
            if (energyPlayBackButton[i] != null)
            {
                energyPlayBackButton[i].SetActive(false);
            }
        }

        for (int i = 0; i < energyButton.Length; i++)
        {
            if (energyButton[i] != null)
            {
                energyButton[i].SetActive(true);
            }

            if (energyButton[i] != null)
            {
                energyButton[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (energyControll != null)
        {
            energyControll.SetActive(false);
        }
    }

	void LoadNewLevel(string levelName)
	{
        CustomLevelLoader.LoadLevel(levelName);
    }

    /// <summary>
    /// Loading stops time and hides all panels before the loader is called.
    /// </summary>
    public void LoadNextLevel(string levelName)
    {
        state = NGameMenuState.Loading;

        LoadNewLevel(levelName);
    }

    // Если контроллер локации
    public void OnPauseButton_Click()
	{
		if (state != NGameMenuState.Pause)
		{
			state = NGameMenuState.Pause;
		}
	}

    // Если контроллер локации
    public void OnEnergyButton_Click()
    {
        if (state != NGameMenuState.Energy)
        {
            state = NGameMenuState.Energy;
        }
    }
	
	public void OnMenuButton_Click()
	{
        state = NGameMenuState.Loading;

        LoadNewLevel("MainMenu");
    }

    /// <summary>
    /// Reloads the current scene by name through the same loader as the other exits.
    /// </summary>
    public void OnRestartButton_Click()
    {
        // Без этого после грузит лаву с пресетом
        if (CustomCode.CustomResourcesManager.Instance != null)
        {
            CustomCode.CustomResourcesManager.Instance.OnApplicationInactive();
        }

        state = NGameMenuState.Loading;

        CustomLevelLoader.LoadLevel(Application.loadedLevelName);
    }
	
	/// <summary>
	/// From Pause, Win, Loss or Loading it returns to Normal; from Energy it returns to the state
	/// Energy was opened from; in Normal nothing changes. The first branch never leaves Energy, so
	/// at most one branch runs.
	/// </summary>
	public void OnPlayBackButton_Click()
	{
		if (state != NGameMenuState.Normal && state != NGameMenuState.Energy)
		{
			state = NGameMenuState.Normal;
        }

        if (state == NGameMenuState.Energy)
        {
            state = lastState;
        }
    }

	/// <summary>
	/// A non-empty NextLevelName takes precedence over the index. If neither was set, _nextLevel is
	/// still 0 and level index 0 is loaded.
	/// </summary>
	public void OnNextLevelButton_Click()
	{
        state = NGameMenuState.Loading;

        if (NextLevelName != string.Empty)
        {
            CustomLevelLoader.LoadLevel(NextLevelName);
        }
        else
        {
            CustomLevelLoader.LoadLevel(NextLevel);
        }
    }

	#endregion

	
	#region IGameMenu

    public void OnWon()
    {
        state = NGameMenuState.Win;
    }

    public void OnLost()
    {
        state = NGameMenuState.Loss;
    }
	
	/// <summary>
	/// Hiding changes neither the state nor the time scale; it only removes the template UI and
	/// blocks Escape.
	/// </summary>
	public void Hide()
	{
        TemplateWidget.gameObject.SetActive(false);

        hidden = true;
    }
	
	public void HideAll()
	{
        TemplateWidget.gameObject.SetActive(false);
        UserWidget.gameObject.SetActive(false);

        hidden = true;
    }
	
	/// <summary>
	/// With CustomUI the template stays off, as Start left it; only Escape handling comes back.
	/// </summary>
	public void Show()
	{
        if (!CustomUI)
        {
            TemplateWidget.gameObject.SetActive(true);
        }

        hidden = false;
    }
	
	public void ShowAll()
	{
        if (!CustomUI)
        {
            TemplateWidget.gameObject.SetActive(true);
        }

        UserWidget.gameObject.SetActive(true);

        hidden = false;
    }

	#endregion
}
