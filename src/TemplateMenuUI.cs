/*
 * Drives the main menu as one state machine. Each button handler assigns a NMenuState to the
 * private state property, whose setter resets the time scale, stores the value and calls the
 * matching Show method. Every Show method first runs DisableAllComponents to hide all panels,
 * canvases and navigation buttons. It then reveals its own canvas and panel, either by playing the
 * panel's TweenPosition forward or by activating it, and turns the navigation buttons for the
 * other screens back on. Only Normal and Select are recorded in lastState, which the back button
 * returns to.
 */
using ET;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TemplateMenuUI : MonoBehaviour
{
    #region DEFINITIONS

    /// <summary>
    /// Screens the menu can show. Exit has no case in the state setter, so assigning it only stores
    /// the value.
    /// </summary>
    public enum NMenuState
    {
        Normal,
        Settings,
        Select,
        Statistic,
        InApp,
        Energy,
        Loading,
        Weapon,
        Win,
        Loss,
        Exit,
    };

    #endregion
    #region VARIABLES

    // Создаем статическую переменную - ссылку на этот класс.
    // Это и будет наш одиночка, к которому можно будет обратиться из любого места программы,
    //     используя выражение TemplateMenuUI.Instance
    public static TemplateMenuUI Instance;

    [Header("Components")]
    public GameObject locationPanel;
    public GameObject missionPanel;
    public GameObject weaponPanel;
    public GameObject settingPanel;
    public GameObject inappPanel;
    public GameObject energyPanel;
    public GameObject statisticPanel;

    public GameObject upPanel;
    public GameObject winPanel;
    public GameObject lossPanel;

    [Header("Location Buttons")]
    public GameObject locationButton;
    public GameObject locationBackButton;

    [Header("Setting Buttons")]
    public GameObject settingButton;
    public GameObject settingBackButton;

    [Header("Weapon Buttons")]
    public GameObject weaponButton;
    public GameObject weaponBackButton;

    [Header("InApp Buttons")]
    public GameObject inappButton;
    public GameObject inappBackButton;

    [Header("Energy Buttons")]
    public GameObject energyButton;
    public GameObject energyBackButton;

    [Header("Statistic Buttons")]
    public GameObject statisticButton;
    public GameObject statisticBackButton;

    /// <summary>
    /// Scene names handed to CustomInfoLevelLoader, indexed by the saved "map" value. It needs an
    /// entry for every map index that can be stored.
    /// </summary>
    public string[] Levels;

    /// <summary>
    /// Current screen, written only through the state setter.
    /// </summary>
    private NMenuState st;
    /// <summary>
    /// The last base screen shown, either Normal or Select. The back button returns here from
    /// Settings, Weapon, InApp, Energy or Statistic.
    /// </summary>
    private NMenuState lastState;

    [Header("Ачивки")]
    public AchivementsUnlock[] achievScript;

    private int jo;
    [Header("Canvas")]
    public Canvas locationCanvas;
    public Canvas missionCanvas;
    public Canvas settingCanvas;
    public Canvas weaponCanvas;
    public Canvas statisticCanvas;

    public Canvas coinPlusCanvas;
    public Canvas energyPlusCanvas;

    public GameObject viewPort;

    #endregion
    #region PROPERTIES

    /// <summary>
    /// Assigning this both records the screen and rebuilds the UI for it, so assigning the current
    /// state again replays its Show method.
    /// </summary>
    private NMenuState state
    {
        get
        {
            return st;
        }
        set
        {
            // Because the time scale is reset here, any screen change runs the game clock at
            // normal speed again.
            Time.timeScale = 1.0f;
            st = value;

            switch (st)
            {
                // Normal and Select store themselves in lastState and the other screens leave it
                // alone. So the sequence Select, Settings, Back returns to Select.
                case NMenuState.Normal: ShowNormal(); lastState = state; break;
                case NMenuState.Settings: ShowSettings(); break;
                case NMenuState.Select: ShowSelect(); lastState = state; break;
                case NMenuState.Statistic: ShowStatistic(); break;
                case NMenuState.InApp: ShowInApp(); break;
                case NMenuState.Energy: ShowEnergy(); break;
                case NMenuState.Weapon: ShowWeapon(); break;
                case NMenuState.Win: ShowWin(); break;
                case NMenuState.Loss: ShowLoss(); break;
                case NMenuState.Loading: ShowLoading(); break;
            }
        }
    }

    /// <summary>
    /// Read-only view for other scripts; changes happen only through the button handlers.
    /// </summary>
    public NMenuState State { get { return state; } }

    #endregion
    #region FUNCTIONS

    /// <summary>
    /// Set in Awake so other scripts can reach Instance from their Start. Any later instance that
    /// wakes overwrites it.
    /// </summary>
    void Awake()
    {
        Instance = this;
	}
	void Start ()
    {
        // Opening in Normal also fills lastState, so Back has a target from the first frame.
        OnNormalButton_Click();

        // Turning the viewport off and on makes Unity run OnDisable and OnEnable once more on it
        // and its active children.
        viewPort.SetActive(false); viewPort.SetActive(true);
    }

    /// <summary>
    /// Location screen. Unlike the other screens, it shows the location back button rather than the
    /// location button.
    /// </summary>
    void ShowNormal() 
    {
        DisableAllComponents();

        locationCanvas.enabled = true;

        // If the panel has a TweenPosition it slides in; otherwise the panel is simply activated.
        if (locationPanel.GetComponent<TweenPosition>()) { locationPanel.GetComponent<TweenPosition>().PlayForward(); }
        else {locationPanel.SetActive(true); }

        locationBackButton.SetActive(true);

        settingButton.SetActive(true);
        weaponButton.SetActive(true);
        inappButton.SetActive(true);
        energyButton.SetActive(true);
        statisticButton.SetActive(true);
    }
    
    /// <summary>
    /// Settings screen. Its own button is swapped for its back button, and the other five
    /// navigation buttons stay visible.
    /// </summary>
    void ShowSettings()
    {
        DisableAllComponents();

        settingCanvas.enabled = true;

        if (settingPanel.GetComponent<TweenPosition>()) { settingPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { settingPanel.SetActive(true); }

        locationButton.SetActive(true);

        settingButton.SetActive(false);
        settingBackButton.SetActive(true);

         weaponButton.SetActive(true);
         inappButton.SetActive(true);
         energyButton.SetActive(true);
         statisticButton.SetActive(true);
    }

    /// <summary>
    /// Mission selection. No button is swapped for a back button, so all six navigation buttons are
    /// visible.
    /// </summary>
    void ShowSelect()
    {
        DisableAllComponents();

        missionCanvas.enabled = true;

        if (missionPanel.GetComponent<TweenPosition>()) { missionPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { missionPanel.SetActive(true); }

        locationButton.SetActive(true);

        settingButton.SetActive(true);
        weaponButton.SetActive(true);
        inappButton.SetActive(true);
        energyButton.SetActive(true);
        statisticButton.SetActive(true);
    }

    /// <summary>
    /// Statistics screen. It follows the same pattern as ShowSettings, with the statistic button
    /// replaced by its back button.
    /// </summary>
    void ShowStatistic()
    {
        DisableAllComponents();

        statisticCanvas.enabled = true;

        if (statisticPanel.GetComponent<TweenPosition>()) { statisticPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { statisticPanel.SetActive(true); }

        locationButton.SetActive(true);

        settingButton.SetActive(true);
        weaponButton.SetActive(true);
        inappButton.SetActive(true);
        energyButton.SetActive(true);
        

        statisticButton.SetActive(false);
        statisticBackButton.SetActive(true);
    }

    /// <summary>
    /// The store uses coinPlusCanvas. It is reached only through OnInAppButton_Click, which checks
    /// the store first.
    /// </summary>
    void ShowInApp() 
    {
        DisableAllComponents();

        coinPlusCanvas.enabled = true;

        if (inappPanel.GetComponent<TweenPosition>()) { inappPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { inappPanel.SetActive(true); }

        locationButton.SetActive(true);

        settingButton.SetActive(true);
        weaponButton.SetActive(true);

        inappButton.SetActive(false);
        inappBackButton.SetActive(true);

        energyButton.SetActive(true);
        statisticButton.SetActive(true);
    }

    /// <summary>
    /// The energy screen uses energyPlusCanvas. OnPlayButton_Click also opens it when Energy()
    /// returns false.
    /// </summary>
    void ShowEnergy() 
    {
        DisableAllComponents();

        energyPlusCanvas.enabled = true;

        if (energyPanel.GetComponent<TweenPosition>()) { energyPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { energyPanel.SetActive(true); }

        locationButton.SetActive(true);

        settingButton.SetActive(true);
        weaponButton.SetActive(true);
        inappButton.SetActive(true);

        energyButton.SetActive(false);
        energyBackButton.SetActive(true);

        statisticButton.SetActive(true);
    }

    /// <summary>
    /// Weapon screen. Its button becomes its back button, and the other five navigation buttons
    /// stay visible.
    /// </summary>
    void ShowWeapon()
    {
        DisableAllComponents();

        weaponCanvas.enabled = true;

        if (weaponPanel.GetComponent<TweenPosition>()) { weaponPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { weaponPanel.SetActive(true); }
        
        settingButton.SetActive(true);
        locationButton.SetActive(true);

        weaponButton.SetActive(false);
        weaponBackButton.SetActive(true);

        inappButton.SetActive(true);
        energyButton.SetActive(true);
        statisticButton.SetActive(true);
    }

    /// <summary>
    /// Win result. No canvas is enabled and the location button stays hidden, so only the panel and
    /// five navigation buttons appear.
    /// </summary>
    void ShowWin() 
    {
        DisableAllComponents();

        if (winPanel.GetComponent<TweenPosition>()) { winPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { winPanel.SetActive(true); }

        settingButton.SetActive(true);

        weaponButton.SetActive(true);
        inappButton.SetActive(true);
        energyButton.SetActive(true);
        statisticButton.SetActive(true);
    }

    /// <summary>
    /// Loss result, built the same way as ShowWin but with the loss panel.
    /// </summary>
    void ShowLoss() 
    {
        DisableAllComponents();

        if (lossPanel.GetComponent<TweenPosition>()) { lossPanel.GetComponent<TweenPosition>().PlayForward(); }
        else { lossPanel.SetActive(true); }

        settingButton.SetActive(true);

        weaponButton.SetActive(true);
        inappButton.SetActive(true);
        energyButton.SetActive(true);
        statisticButton.SetActive(true);
    }

    /// <summary>
    /// Loading leaves everything hidden and also slides out or hides upPanel. DisableAllComponents
    /// never touches upPanel.
    /// </summary>
    void ShowLoading()
    {
        DisableAllComponents();

        if (upPanel.GetComponent<TweenPosition>()) { upPanel.GetComponent<TweenPosition>().PlayReverse(); }
        else { upPanel.SetActive(false); }
    }

    /// <summary>
    /// Hides every screen panel, either with a reverse tween or by deactivating it, and disables
    /// the canvas of each tweened panel. It then hides all six navigation buttons and their back
    /// buttons. Each Show method depends on this blank starting point before enabling its own
    /// parts.
    /// </summary>
    void DisableAllComponents()
    {
        if (locationPanel.GetComponent<TweenPosition>())
        { locationPanel.GetComponent<TweenPosition>().PlayReverse(); locationCanvas.enabled = false;}
        else
        { locationPanel.SetActive(false); }

        if (missionPanel.GetComponent<TweenPosition>())
        { missionPanel.GetComponent<TweenPosition>().PlayReverse(); missionCanvas.enabled = false; }
        else
        { missionPanel.SetActive(false); }

        if (settingPanel.GetComponent<TweenPosition>())
        { settingPanel.GetComponent<TweenPosition>().PlayReverse(); settingCanvas.enabled = false; }
        else
        { settingPanel.SetActive(false); }

        if (weaponPanel.GetComponent<TweenPosition>())
        { weaponPanel.GetComponent<TweenPosition>().PlayReverse(); weaponCanvas.enabled = false; }
        else
        { weaponPanel.SetActive(false); }

        if (inappPanel.GetComponent<TweenPosition>())
        { inappPanel.GetComponent<TweenPosition>().PlayReverse(); coinPlusCanvas.enabled = false; }
        else
        { inappPanel.SetActive(false); }

        if (energyPanel.GetComponent<TweenPosition>())
        { energyPanel.GetComponent<TweenPosition>().PlayReverse(); energyPlusCanvas.enabled = false; }
        else
        { energyPanel.SetActive(false); }

        if (statisticPanel.GetComponent<TweenPosition>())
        { statisticPanel.GetComponent<TweenPosition>().PlayReverse(); statisticCanvas.enabled = false; }
        else
        { statisticPanel.SetActive(false); }

        // The win and loss panels have no canvas here, so only the panel itself is affected.
        if (winPanel.GetComponent<TweenPosition>()) { winPanel.GetComponent<TweenPosition>().PlayReverse(); }
        else { winPanel.SetActive(false); }
        if (lossPanel.GetComponent<TweenPosition>()) { lossPanel.GetComponent<TweenPosition>().PlayReverse(); }
        else { lossPanel.SetActive(false); }

        locationButton.SetActive(false);
        locationBackButton.SetActive(false);

        settingButton.SetActive(false);
        settingBackButton.SetActive(false);

        weaponButton.SetActive(false);
        weaponBackButton.SetActive(false);

        inappButton.SetActive(false);
        inappBackButton.SetActive(false);

        energyButton.SetActive(false);
        energyBackButton.SetActive(false);

        statisticButton.SetActive(false);
        statisticBackButton.SetActive(false);

    }

    /// <summary>
    /// The button handlers only assign state; the setter performs the actual screen change.
    /// </summary>
    public void OnNormalButton_Click()
    {
        state = NMenuState.Normal;
    }

    public void OnSettingsButton_Click()
    {
        state = NMenuState.Settings;
    }

    public void OnSelectButton_Click() 
    {
        state = NMenuState.Select;
    }

    public void OnStatisticButton_Click()
    {
        state = NMenuState.Statistic;
    }

    /// <summary>
    /// Opens the store only when DDDStoreManager.Instance.inited is true. Otherwise it raises the
    /// no-connection event with true and leaves the screen unchanged.
    /// </summary>
    public void OnInAppButton_Click()
    {
        if (DDDStoreManager.Instance.inited)
        {
            state = NMenuState.InApp;
        }
        else
        {
            NoConnectPanel.noconectevent.Invoke(true);
        }
    }

    public void OnEnergyButton_Click()
    {
        state = NMenuState.Energy;
    }

    public void OnWeaponButton_Click()
    {
        state = NMenuState.Weapon;
    }

    public void OnWinButton_Click()
    {
        state = NMenuState.Win;
    }

    public void OnLossButton_Click()
    {
        state = NMenuState.Loss;
    }

    public void OnLoadingButton_Click()
    {
        state = NMenuState.Loading;
    }

    /// <summary>
    /// Select goes to Normal, and the five overlay screens go back to lastState. The second check
    /// reads the already-updated state, so after the first branch it does not match. Win, Loss and
    /// Loading are ignored.
    /// </summary>
    public void OnBackButton_Click()
    {
        if(state == NMenuState.Select) { state= NMenuState.Normal; }
        if(state == NMenuState.Settings || state == NMenuState.Weapon || state == NMenuState.InApp || state == NMenuState.Energy|| state == NMenuState.Statistic)
        {
            state = lastState;
        }
    }
          
    /// <summary>
    /// The Enabled handlers pass false and the Disabled handlers pass true, so pressing the button
    /// for the current setting switches it to the opposite.
    /// </summary>
    public void OnSoundEnabledButton_Click()
    {
        UserSettings.SetSoundEnabled(false);
    }

    public void OnMusicEnabledButton_Click()
    {
        UserSettings.SetMusicEnabled(false);
    }

    public void OnSoundDisabledButton_Click()
    {
        UserSettings.SetSoundEnabled(true);
    }

    public void OnMusicDisabledButton_Click()
    {
        UserSettings.SetMusicEnabled(true);
    }

    /// <summary>
    /// With limited energy, EnergyControll.Energy() decides whether play starts. If it returns
    /// false, the energy screen opens instead.
    /// </summary>
    public void OnPlayButton_Click()
    {
        if (!BraviLinetting.InfinityEnergy)
        {
            if (EnergyControll.Energy())
            {
                // Turning off the EventSystem stops further UI input during the one-second wait
                // before loading. The infinite-energy path below leaves input on.
                EventSystem eventSystem = (EventSystem)FindObjectOfType(typeof(EventSystem));
                eventSystem.gameObject.SetActive(false);
                // These are Unity Invoke calls by method name: the panels begin hiding after 0.25
                // s and the level loads after 1 s.
                Invoke("LoadLevel", 1);
                Invoke("DisableAllComponents", 0.25f);
            }
            else
            {
                OnEnergyButton_Click();
            }
        }
        else
        {
            Invoke("LoadLevel", 1);
            Invoke("DisableAllComponents", 0.25f);
        }
    }

    /// <summary>
    /// Reads the saved "map" index, which defaults to 0, and loads that entry of Levels. For
    /// example, map 2 loads Levels[2].
    /// </summary>
    public void LoadLevel()
    {
        CustomInfoLevelLoader.LoadLevel(Levels[PlayerPrefsHelper.GetInt("map", 0)]);
    }
    #endregion
}
