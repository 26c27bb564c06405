/*
 * Manages one cage placement and its on-screen prompt. After StatCompliteMission it waits 2
 * seconds, shows a map marker and polls the player's distance every 0.2 s, showing a pulsing
 * button in range and hiding it out of range. Pressing E in Update, or holding Space at the end of
 * a pulse, calls CreateCage. CreateCage spawns a randomly chosen monster's cage at its scale and
 * hides the button and marker. It then has HideController call back later to spawn the monster and
 * pass it to the cage's CageBih. Static methods reach the instance stored in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CageCreater : MonoBehaviour {

    Transform tPlayer;

    [SerializeField] GameObject prefCage;
    [Space(10)]
    [SerializeField] TypeMonster currTypeMonser;
    [Space(10)]
    [Header("Monsters")]
    [SerializeField] StPrefMonsterScaleCage[] masMonsers;
    /// <summary>
    /// Pairs a monster prefab with its type and the uniform scale that its cage is given.
    /// </summary>
    [System.Serializable]
    struct StPrefMonsterScaleCage
    {
        public string name;
        public TypeMonster typeMonster;
        public GameObject prefMonser;
        public float scaleCage;
    }

    /// <summary>
    /// While true, CoroutButton keeps pulsing the button; clearing it makes the coroutine hide the
    /// button after its current cycle.
    /// </summary>
    bool isButtonShow;
    IEnumerator buttonRoutine;

    Image imButton;
    public GameObject objButton;

    Color col1;
    Color col2;
   
    MonsterCreater monsterCreater;
    [HideInInspector]
    public bool isMonsterCatch;
    GameObject objCage;
    GameObject objMonster;
    CageBih cageBih;
    private TypeMonster typeMonster;

    bool isCompliteMisiion;
    bool isDetect;
    public bool isCageSet;

    /// <summary>
    /// Set in Start; every static method reads its fields, so they refer to the most recently
    /// started CageCreater.
    /// </summary>
    static CageCreater instance;

    bl_Hud blinkPosition;
    bool isRedBlink = false;

    void Start()
    {
        blinkPosition = GetComponent<bl_Hud>();

        col1 = Color.white;
        // Same white at 30% alpha; the button pulses between col1 and col2.
        col2 = new Color(1f,1f,1f,0.3f);
        imButton = objButton.GetComponent<Image>();
        objButton.SetActive(false);

        instance = this;
        tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
        monsterCreater = GetComponent<MonsterCreater>();
    }

    void Update()
    {
        // E places a cage only while its button shows and the game menu is in the Normal state.
        if(objButton.activeSelf && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal && Input.GetKeyDown(KeyCode.E))
        {
            CreateCage();
        }
    }

    public void CreateCage()
    {
        // Once a cage is set, further calls do nothing until isCageSet is cleared.
        if (isCageSet == false)
        {
           

            //проверка не пересекается ли место где ставим клетку
            Collider[] colliders = Physics.OverlapBox(transform.position, Vector3.one);

            //создаём монстра
            StPrefMonsterScaleCage prefMonster = masMonsers[UnityEngine.Random.Range(0,masMonsers.Length) ];
            
            // Random.Range with ints excludes the upper bound, so any entry of masMonsers can be
            // chosen with equal odds.
            typeMonster = prefMonster.typeMonster;


            //создаём объект для клетки
            objCage = Instantiate(prefCage, transform.position, transform.rotation);
            cageBih = objCage.GetComponent<CageBih>();
            //увеличиваем клетку если монстр большой
            float scale = prefMonster.scaleCage;
            // For example, a scaleCage of 2 makes the cage twice the prefab's size on every axis.
            objCage.transform.localScale = new Vector3(scale, scale, scale);

            isCageSet = true;//клетка выставлена
            // Clearing isDetect ends the CoroutDetectDist loop, so the button is not shown again
            // after the cage is placed.
            isDetect = false;

            HideButton();

            //скрыть маркер на карте
            blinkPosition.Hide();

            // The monster is only spawned when HideController runs this callback; the lambda keeps
            // prefMonster so the spawned monster matches the scaled cage.
            HideController.instance.WaitHunter(() => {

                objMonster = monsterCreater.CreateMonster(

                    prefMonster.prefMonser, objCage.transform);

                // The cage's CageBih takes over from here, watching the monster's distance to
                // catch it.
                cageBih.WaitMonster(objMonster);
            });

            //очки за создание клетки
            BHGameLogics.instance.Scoring("cage", 1);

        }
    }

    public static bool StatIsCageSet()
    {
        return instance.isCageSet;
    }


    [ContextMenu("Show")]
    public void ShowButton()
    {
        // ShowButton is called every 0.2 s while in range, and this check stops it from restarting
        // the pulse each time.
        if (!isButtonShow)
        {
            // A fade still ending its cycle after a hide is stopped, so only one fade runs.
            if (buttonRoutine != null)
                StopCoroutine(buttonRoutine);
            buttonRoutine = CoroutButton();
            StartCoroutine(buttonRoutine);
        }
    }

    [ContextMenu("Hide")]
    public void HideButton()
    {
        // Only the flag is cleared; the running coroutine sees it at the end of its current fade
        // cycle and deactivates the button.
        isButtonShow = false;
    }

    public static void StatCompliteMission()
    {
        print("Cage: Complite()");
        instance.isCompliteMisiion = true;
        // Marks the mission complete and starts distance detection, unless a cage is already set.
        instance.StartWorking();
    }

    public static void StatPickUpSkin()
    {
        print("Cage: PickUpSkin()");
        if (instance.isCageSet)
        {
            print("MyMonsterDeath");
            // The key is the monster type's name followed by "open", set to 1, and it is written
            // only when a cage is set.
            PlayerPrefs.SetInt( instance.typeMonster.ToString() + "open", 1);

            // Здесь вызывается активация кнопки
            PickUpEvents.ShowLeftDoorHUD.Invoke(true);
            BHGameLogics.instance.Scoring("trophyMonster", 1);
        }
    }

    void StartWorking()
    {
        if (!isCageSet)
        {
            // Invoke calls the method by name after 2 seconds, so renaming StartWorking1 would
            // break this silently.
            Invoke("StartWorking1", 2f);
        }
    }

    private void StartWorking1()
    {
        print("StartWorking");

        blinkPosition.Show();

        StartCoroutine(CoroutDetectDist());
    }

    IEnumerator CoroutDetectDist()
    {
        //если уже детектировали
        if (isDetect)
        {
            // Stops a second polling loop from starting if StatCompliteMission is called again.
            yield break;
        }

        isDetect = true;
        while (isDetect)
        {
            Vector3 vTo = transform.position - tPlayer.position;
            // A squared distance of 250 is about 15.8 units from the player.
            if (vTo.sqrMagnitude < 250f)
            {
                ShowButton();
            }
            else
            {
                HideButton();
            }

            yield return new WaitForSeconds(0.2f);
        }
    }

    public static bool StatIsMonsterCacth()
    {
        return instance.isMonsterCatch;
    }

    public static GameObject GetObjCage()
    {
        return instance.objCage;
    }

    IEnumerator CoroutButton()
    {
        if (isButtonShow)
        {
            yield break;
        }

        float k = 0;
        objButton.SetActive(true);
        imButton.color = col1;
        isButtonShow = true;

        while (isButtonShow)
        {
            while (k <= 1f)
            {
                // Steps of 0.05 per frame take about 21 frames to fade to col2 and about 21 to
                // fade back. Colours are read from the fields each frame, so a change to col1 or
                // col2 shows at once.
                imButton.color = Color.Lerp(col1, col2, k);
                yield return true;
                k += 0.05f;
            }

            while (k >= 0f)
            {
                imButton.color = Color.Lerp(col1, col2, k);
                yield return true;
                k -= 0.05f;
            }

            // Space is checked once per full pulse, so it must be held on that frame to place a
            // cage.
            if (Input.GetKey(KeyCode.Space))
            {
                CreateCage();
            }

            yield return true;
        }

        // Reached only after HideButton clears isButtonShow.
        objButton.SetActive(false);
    }

    /// <summary>
    /// Turns the pulse colours red for 0.4 s and then restores them; the isRedBlink guard keeps
    /// overlapping runs from saving the red colours as the originals.
    /// </summary>
    IEnumerator CoroutRedBlink()
    {
        //если уже пускали пугалку
        if (isRedBlink)
        {
            yield break;
        }

        isRedBlink = true;

        Color cSaveC1 = col1;
        Color cSaveC2 = col2;

        col1 = Color.red;
        col2 = col1;
        // col2 becomes red with the saved alpha, so the pulse keeps its 30% low point.
        col2.a = cSaveC2.a;

        print("CoroutRedBlink()");
        yield return new WaitForSeconds(0.4f);

        col1 = cSaveC1;
        col2 = cSaveC2;
        isRedBlink = false;
    }



}
