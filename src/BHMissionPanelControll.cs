/*
 * Runs one location's mission list. It totals the player's stars, shows star icons, locks missions
 * whose star price is above the total, and fills money and time labels from BHLevelInfo.
 * Initialization runs in Awake and again in every OnEnable, after which OnEnable selects the first
 * mission. Choosing a mission, by tap or on enable, marks its button for the Update animation and
 * shows the next button only when enough stars are owned. It also shows that mission's info button
 * and saves it as the current level and stars name. Update grows the chosen button and shrinks the
 * rest until the chosen one settles.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using System;
using UnityEngine.UI;

public class BHMissionPanelControll : MonoBehaviour {

    [Serializable]
    public class Mission {
        public int missionNumber; // номер мени

        [Header("Panel")]
        public GameObject lockPanel; // панель заслонки миссии
        public GameObject button; // кнопка перехода на миссию

        [Header("Stars")]
        public GameObject[] starsImage; // массив изображений звезд
        public Text starPriceLabel; // цена для получения миссии
        public int starsPrice; // количество звезд для выбора миссии

        public int stars; // количество звезд

        [Header("Prefs")]
        public string playerPref; // ключ префа миссии
        public string key; // ключ версии мисси
        public Text money; // ценник в мисии
        public Text time; // время в мисии
        public GameObject infoButton; // кнопка перехода в лоадинг
    }

    public int stars; // количество звезд
    /// <summary>
    /// When non-zero, setstar replaces the summed total in Initialization.
    /// </summary>
    public int setstar;
    public int locationNumber; // номер локации

    public Mission[] mission; //миссии

    public GameObject nextButton; // кнопка перехода в лоадинг

    private Transform chooseMissionTransform;

    private bool Init = false;
    
    void Awake () {
        Initialization();
        ButtonFunction();
    }

    void OnEnable() {
        Initialization();
        var name = mission[0].playerPref;
        var num = mission[0].missionNumber;
        ChooseMission(name, num);
    }

    void Start() {

    }

    void Update() {
        if (chooseMissionTransform != null) {
            for (int i = 0; i < mission.Length; i++) {
                if (chooseMissionTransform == mission[i].button.transform) {
                    // MoveTowards moves at most 0.05 per frame by vector length, so from (1, 1, 1)
                    // the chosen button needs 20 frames to reach (1, 1, 0).
                    mission[i].button.transform.localScale = Vector3.MoveTowards(
                        mission[i].button.transform.localScale,
                        new Vector3(1, 1, 0), 0.05f);

                    if (mission[i].button.transform.localScale
                        == new Vector3(1, 1, 0.0f)) {
                        // Clearing the transform stops the animation for every button, not only
                        // the chosen one.
                        chooseMissionTransform = null;
                    }
                }
                else {
                    mission[i].button.transform.localScale = Vector3.MoveTowards(
                        mission[i].button.transform.localScale,
                        new Vector3(0.9f, 0.9f, 0), 0.05f);
                }
            }
        }
    }

    private void Initialization() {
        if (setstar == 0) {
            stars = 0;
            for (int i = 0; i < mission.Length; i++) {
                mission[i].stars = BraviLinetting.GetStars(mission[i].playerPref);
                stars += mission[i].stars;
            }
        }
        else {
            stars = setstar;
        }

        for (int i = 0; i < mission.Length; i++)
        {
            // Scales go back to (1, 1, 1) on each run, so the Update animation always starts from
            // the same size.
            mission[i].button.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        for (int i = 0; i < mission.Length; i++)
        {
            if (mission[i].money) {
                // Labels read BHLevelInfo by locationNumber and the mission's array index, so
                // array order must match the level data.
                mission[i].money.text = "" + BHLevelInfo.instance.location[locationNumber].mission[i].parametersLevel.money;
            }

            if (mission[i].time) {
                mission[i].time.text = "" + BHLevelInfo.instance.location[locationNumber].mission[i].parametersLevel.time;
            }
        }

        chooseMissionTransform = mission[0].button.transform;

        CheckStars();
    }

    private void CheckStars() {
        for (int i = 0; i < mission.Length; i++)
        {
            // Icons are only switched on, never off, and starsImage must hold at least as many
            // entries as the mission's stars.
            for (int j = 0; j < mission[i].stars; j++)
            {
                mission[i].starsImage[j].SetActive(true);
            }
        }
        LocedMission();
    }

    private void LocedMission() {
        for (int i = 0; i < mission.Length; i++) {
            // Locking compares the location-wide total, not the mission's own stars: with 7 stars
            // in total, a mission priced at 9 shows its lock panel and the label 9. Lock panels
            // are never hidden here.
            if (stars < mission[i].starsPrice) {
                if (mission[i].lockPanel) {
                    mission[i].lockPanel.SetActive(true);
                }
                if (mission[i].starPriceLabel) {
                    mission[i].starPriceLabel.text = "" + mission[i].starsPrice;
                }
            }
        }
    }

    /// <summary>
    /// Called once, from Awake, so one tap runs ChooseMission once.
    /// </summary>
    private void ButtonFunction() {
        for (int i = 0; i < mission.Length; i++) {
            // name and num are new locals on each iteration, so each listener keeps its own
            // mission's values.
            var name = mission[i].playerPref;
            var num = mission[i].missionNumber;
            var button = mission[i].button.GetComponent<Button>();
            button.onClick.AddListener(() => ChooseMission(name, num));
        }
    }

    private void ShowInfoButton(int value) {
        for (int i = 0; i < mission.Length; i++) {
            // Only the info button at index value is shown; a value outside the array hides all of
            // them.
            if (value == i) {
                mission[i].infoButton.SetActive(true);
            }
            else {
                mission[i].infoButton.SetActive(false);
            }
        }
    }

    private void ChooseMission(string value, int number) {
        for (int i = 0; i < mission.Length; i++)
        {
            if (mission[i].playerPref == value) {
                chooseMissionTransform = mission[i].button.transform;
                // Equal is enough: 9 stars open a mission priced at 9.
                if (stars >= mission[i].starsPrice) {
                    if (nextButton) {
                        nextButton.SetActive(true);
                    }
                }
                else {
                    if (nextButton) {
                        nextButton.SetActive(false);
                    }
                }
            }
        }

        // number serves both as an array index and as the saved level, so each missionNumber must
        // equal its entry's position in mission.
        ShowInfoButton(number);

        BraviLinetting.SetThisLevel(number);
        BraviLinetting.SetStarsName(mission[number].playerPref);
    }
  
}
