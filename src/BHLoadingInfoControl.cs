/*
 * Fills the loading screen for the level chosen by BraviLinetting.Map and
 * BraviLinetting.ThisLevel, reading that level's data from BHLevelInfo.instance. Awake reads
 * prefs. Start then writes the title, reward, hint and background, and hides every quest marker
 * before showing only those whose counts are set. Last, it shows an interstitial ad and sets the
 * localized start prompt.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class BHLoadingInfoControl : MonoBehaviour {

    [Header("Cap")]
    public Text capTitle;
    [Header("Loader")]
    public Image loader;
    [Header("Награда")]
    public Text award;
    [Header("Hint")]
    public Text hintText;

    public Text nextButtonText;

    [Header("Backgrounds")]
    public Image background; //лоадинг спрайт
    public Sprite[] locSprite; //массив спрайтов

    [Header("Quest")]
    public GameObject[] animalsQuest;
    public Text[] animalsText;

    public GameObject skinQuest;
    public Text skinText;

    public GameObject headshotQuest;
    public Text headshotText;

    public GameObject missQuest;

    public GameObject trophyQuest;

    public Image gunQuest;
    public Sprite[] gunSprite;

    void Awake() {
        // Prefs are read here, ahead of Start, where Map and ThisLevel index the level data.
        BraviLinetting.ReadPrefs();     
    }

    void Start () {
        Cap();
        // Hiding every marker must come before Description, which only switches markers on.
        CloseQuest();
        Description();
        Hint();
        Award();
        ChangeBackground();
        ActivateAdvertisment();

        ChangeView();
    }

    private void Award() {
        // Reward money gets a G suffix, so 150 is shown as "150G".
        award.text = BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].parametersLevel.money + "G";
    }

    private void CloseQuest() {
        for (int i = 0; i < animalsQuest.Length; i++)
        {
            animalsQuest[i].SetActive(false);
        }
        skinQuest.SetActive(false);
        headshotQuest.SetActive(false);
        missQuest.SetActive(false);
        trophyQuest.SetActive(false);
        gunQuest.gameObject.SetActive(false);
    }

    private void Description() {
        // Task slots from 0 up line up with animalsQuest by position, so task needs at least as
        // many entries as animalsQuest.
        for (int i = 0; i < animalsQuest.Length; i++)
        {
            if (BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task[i].count > 0) {
                animalsQuest[i].SetActive(true);
                animalsText[i].text = "" + BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task[i].count;
            }
     
        }
        if (BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].parametersLevel.skin > 0) {
            skinQuest.SetActive(true);
            skinText.text = "" + BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].parametersLevel.skin;
        }

        // Task slot 7 drives the headshot marker and slot 8 drives the miss marker.
        if (BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task[7].count > 0) {
            headshotQuest.SetActive(true);
            headshotText.text = "" + BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task[7].count;
        }

        if (BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task[8].count > 0) {
            missQuest.SetActive(true);
        }

        if (BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].trophyObject.trophyObject != null) {
            trophyQuest.SetActive(true);
        }

        // Slots 10 to 14 each map to gunSprite[i - 10], so slot 12 uses gunSprite[2]; if several
        // slots are set, the highest one's sprite stays, because later iterations overwrite it.
        for (int i = 10; i < 15; i++)
        {
            if (BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission.task[i].count > 0) {
                gunQuest.gameObject.SetActive(true);
                gunQuest.sprite = gunSprite[i - 10];
            }
        }
    }

    private void Hint() {
        hintText.text = Localizator.GetString(BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].info.hint);
    }

    private void Cap() {
        // ThisLevel counts from zero, so the first level is shown as 1.
        int levelNumber = BraviLinetting.ThisLevel + 1;
        capTitle.text = "" + levelNumber;
    }

    private void ChangeBackground()
    {
        // Backgrounds are indexed by map, so locSprite needs one sprite per map index.
        background.sprite = locSprite[BraviLinetting.Map];
    }

    private void ActivateAdvertisment()
    {
        AMEvents.Ad.Interstitial.Show();
    }

    private void ChangeView()
    {
        nextButtonText.text = Localizator.GetString("Tap the screen to start the game");
    }

}
