/*
 * Runs one level. It reads the game type, level parameter and reward through BraviLinetting, then,
 * once the tutorial is complete, spawns enemies at random points within a squared-distance band
 * around the player. In Time games the parameter is a duration in seconds counted down by
 * TimerWork; in NumberMurders it is a kill target checked by ZombieKillWork each time RemoveEnemy
 * reports a kill. Reaching either goal sets gameEnd, cancels spawning, tells every live enemy
 * OnWon and invokes On_Won after endDelay, while GameLoss leads to On_Loss. Update fades the
 * gamePanels out whenever the game has ended or the menu leaves its Normal state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class BHGameLogic : MonoBehaviour
{

    public enum TypeGame
    {
        Time,NumberMurders,Waves
    }
    public static BHGameLogic instance;
    public TypeGame typeGame;
    [Serializable]
    public class SpawnLogic
    {
        /// <summary>
        /// The spawn distances are compared with squared distances, so values of 100 and 900 allow
        /// points between 10 and 30 units from the player.
        /// </summary>
        public Transform[] points;
        public GameObject[] objects;
        public int MaxEnemy;
        public float timeSpawn;
        public float MaxSpawnDistance;
        public float MinSpawnDistance;
    }
    [Serializable]
    public class IconLevel
    {
        public Sprite[] iconLevel;
        public Image[] icon;
    }
    [Serializable]
    public class Timer
    {
        public float TimeLevel;
        public Text Label;
        [HideInInspector]
        public float timeInSecondsP;
        [HideInInspector]
        public int minutsP, secondsP;
    }
    public SpawnLogic spawnLogic;
    public IconLevel iconLevel;
    public Timer timerWork;

    int parameter;
    int coin;
    int KillZombie;
    /// <summary>
    /// Guards Update so InvokeRepeating for Spawner is started only once.
    /// </summary>
    bool gameStart;
    public List<GameObject> enemyScene = new List<GameObject>();
    public List<Transform> normalPoints = new List<Transform>();
    public DeathControll death;
    public Transform player;
    public bool gameEnd;

    /// <summary>
    /// Seconds between the end of play and the win or loss screen.
    /// </summary>
    float endDelay = 2.5f;

    //заполняем список переносимыми панельками. 
    public List<CanvasGroup> gamePanels = new List<CanvasGroup>();
    void Awake()
    {
        instance = this;
        // Read in Awake so Start can use the loaded type, parameter and reward.
        BraviLinetting.ReadPrefs();


    }
    private void Start()
    {
        typeGame = (TypeGame)BraviLinetting.Type;
        parameter = BraviLinetting.Parameter;
        coin = BraviLinetting.WinMoney;
        int index = (int)typeGame;
        // Every icon up to the sprite array's length gets the sprite at the game type's index; for
        // example, NumberMurders uses iconLevel[1].
        for (int i = 0; i < iconLevel.iconLevel.Length; i++)
        {
            iconLevel.icon[i].sprite = iconLevel.iconLevel[index];

        }
        // Waves sets up neither the timer nor the kill counter.
        if (typeGame == TypeGame.Time)
        {
            TimerInit();
        }
        if (typeGame == TypeGame.NumberMurders)
        {
            ZombieKillInit();
        }
    }

    void InvoceSpawn()
    {
        InvokeRepeating("Spawner", 0, spawnLogic.timeSpawn);
    }
    private void Testing()
    {
        BraviLinetting.SetTypeLevel(1);
        BraviLinetting.SetParameterLevel(1);
        BraviLinetting.SetWinMonyLevel(120);


    }
    void Update()
    {
        if (BraviLinetting.TutorialComplite == true)
        {
            if (gameStart == false)
            {

                InvoceSpawn();
                gameStart = true;
            }
            if (typeGame == TypeGame.Time)
            {
                TimerWork();
            }
        }
        // With a step of 0.2 per frame, a fully shown panel is hidden after five frames and is
        // deactivated once alpha reaches 0.
        if (gameEnd == true || NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
        {
            for (int i = 0; i < gamePanels.Count; i++)
            {
                //если прозрачность больше 0... 
                if (gamePanels[i].alpha > 0)
                    //уменьшаем ее 
                    gamePanels[i].alpha = Mathf.MoveTowards(gamePanels[i].alpha, 0, 0.2f);
                //если прозрачность равно 0 то убираем объект 
                if (gamePanels[i].alpha == 0)
                    gamePanels[i].gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < gamePanels.Count; i++)
            {
                //если прозрачность меньше 1... 
                if (gamePanels[i].alpha < 1)
                    //увеличиваем до 1 
                    gamePanels[i].alpha = Mathf.MoveTowards(gamePanels[i].alpha, 1, 0.2f);
                //если прозрачность не 0 то показываем объект 
                if (gamePanels[i].alpha != 0)
                    gamePanels[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Called every timeSpawn seconds. It rebuilds normalPoints each call because the player moves,
    /// then spawns at most one enemy while fewer than MaxEnemy are alive.
    /// </summary>
    void Spawner()
    {

        normalPoints.Clear();


        for (int i = 0; i < spawnLogic.points.Length; i++)
        {
            Vector3 playerDistance = spawnLogic.points[i].position - player.position;
            float sqrPlayerDistance = playerDistance.sqrMagnitude;

            if (sqrPlayerDistance > spawnLogic.MinSpawnDistance && 
                sqrPlayerDistance < spawnLogic.MaxSpawnDistance)
            {
                normalPoints.Add(spawnLogic.points[i]);
            }
        }
        // enemyScene only shrinks through RemoveEnemy or AutoRemoveEnemy, which frees a slot here.
        if (enemyScene.Count < spawnLogic.MaxEnemy)
        {
            {

                if (normalPoints.Count > 0)
                {


                    int indexpoint = UnityEngine.Random.Range(0, normalPoints.Count);
                    int indexobject = UnityEngine.Random.Range(0, spawnLogic.objects.Length);
                    GameObject enemy = Instantiate(spawnLogic.objects[indexobject], normalPoints[indexpoint].position, normalPoints[indexpoint].rotation);

                    enemyScene.Add(enemy);
                    // Time enemies go for the player and NumberMurders enemies use
                    // PlayerToDistance; Waves sets neither.
                    if (typeGame == TypeGame.Time)
                    {
                        enemy.GetComponent<ZombieControl>().zombieTypeLogic = ZombieControl.ZombieTypeLogic.GoPlayer;
                    }
                    if (typeGame == TypeGame.NumberMurders)
                    {
                        enemy.GetComponent<ZombieControl>().zombieTypeLogic = ZombieControl.ZombieTypeLogic.PlayerToDistance;
                    }
                }
            }
        }


    }

    /// <summary>
    /// Counts a kill and destroys the enemy after 3 seconds. In NumberMurders it also refreshes the
    /// counter and checks for the win.
    /// </summary>
    public void RemoveEnemy(GameObject enemy)
    {

        enemyScene.Remove(enemy);
        KillZombie++;
        Destroy(enemy, 3);
        if (typeGame == TypeGame.NumberMurders)
        {
            ZombieKillWork();
        }
    }

    /// <summary>
    /// Same removal as RemoveEnemy, but no kill is counted.
    /// </summary>
    public void AutoRemoveEnemy(GameObject enemy)
    {
        enemyScene.Remove(enemy);
        Destroy(enemy, 3);
    }
    void TimerInit()
    {
        // One extra second because the game ends once less than one second remains: with parameter
        // 90 the label first reads 01:30, and the game ends about 90 seconds later.
        timerWork.timeInSecondsP = parameter + 1;
        TimerWork();

    }

    void ZombieKillInit()
    {
        ZombieKillWork();
    }

    void ZombieKillWork()
    {
        timerWork.Label.text = string.Empty + KillZombie + "/" + parameter;
        // The large counter appears for the last five kills; with parameter 20 it shows from 15/20
        // on.
        if (KillZombie + 5 >= parameter)
        {
            if (compliteText.enabled == false) { compliteText.enabled = true; }
            compliteText.text = string.Empty + KillZombie + "/" + parameter;
        }
        else
        {
            compliteText.enabled = false;
        }
        // Reaching the kill target ends the level the same way the timer does.
        if (KillZombie == parameter)
        {
            CancelInvoke("Spawner");

            gameEnd = true;
            ZombieDeath();
            Invoke("On_Won", endDelay);
            SoundPlayer.Instance.Play("win", 1);

        }
    }

    void TimerWork()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            if (gameEnd == false)
            {
                timerWork.timeInSecondsP -= Time.deltaTime;
                // Casts truncate, so 65.7 seconds left shows 01:05.
                timerWork.secondsP = (int)(timerWork.timeInSecondsP % 60);
                timerWork.minutsP = (int)(timerWork.timeInSecondsP / 60f);
                timerWork.Label.text = string.Format("{0:00}:{1:00}", timerWork.minutsP, timerWork.secondsP);
                // The large countdown text appears for the final five seconds and shows whole
                // seconds left.
                if (timerWork.timeInSecondsP > 5)
                {
                    compliteText.enabled = false;

                }
                else
                {
                    if (compliteText.enabled == false) { compliteText.enabled = true; }
                    compliteText.text = string.Empty + (int)timerWork.timeInSecondsP;
                }
                // Both parts are 0 once less than one second remains, for example at 0.8 seconds.
                if (timerWork.secondsP <= 0 && timerWork.minutsP <= 0)
                {
                    CancelInvoke("Spawner");
                    gameEnd = true;
                    ZombieDeath();
                    Invoke("On_Won", endDelay);
                    SoundPlayer.Instance.Play("win", 1);

                }
            }

        }
    }
    void ZombieDeath()
    {

        for (int i = 0; i < enemyScene.Count; i++)
        {

            // Expects a ZombieControl on every enemy still in enemyScene.
            enemyScene[i].GetComponent<ZombieControl>().OnWon();

        }
    }
    public Text compliteText;
    public Text WinText, WinTexyMoney;
    public Text LossText;

    public void GameLoss()
    {
        // Ignored once gameEnd is set, so a loss can neither follow a win nor repeat. death.death
        // is raised at once, while the loss screen waits for endDelay.
        if (!gameEnd)
        {
            CancelInvoke("Spawner");
            SoundPlayer.Instance.Play("lose", 1);
            Invoke("On_Loss", endDelay);
            death.death = true;
            gameEnd = true;

        }

    }
    /// <summary>
    /// For Time games, shows the remaining time over the full duration: with parameter 90 and 42.7
    /// seconds left, the text reads 00:42/01:30.
    /// </summary>
    void On_Loss()
    {
        NGameMenu.Instance.OnLost();
        if (typeGame == TypeGame.Time)
        {
            int winseconds = timerWork.secondsP = parameter % 60;
            int winutes = timerWork.minutsP = parameter / 60;
            timerWork.secondsP = (int)(timerWork.timeInSecondsP % 60);
            timerWork.minutsP = (int)(timerWork.timeInSecondsP / 60f);
            LossText.text = string.Format("{0:00}:{1:00}", timerWork.minutsP, timerWork.secondsP) + "/" + string.Format("{0:00}:{1:00}", winutes, winseconds);
        }
        if (typeGame == TypeGame.NumberMurders)
        {
            LossText.text = string.Empty + KillZombie + "/" + parameter;
        }
    }
    /// <summary>
    /// Adds WinMoney to the saved money for Time and NumberMurders wins. A Time win shows the full
    /// duration on both sides, e.g. 01:30/01:30 for parameter 90.
    /// </summary>
    void On_Won()
    {
        NGameMenu.Instance.OnWon();
        if (typeGame == TypeGame.Time)
        {
            int winseconds = timerWork.secondsP = parameter % 60;
            int winutes = timerWork.minutsP = parameter / 60;
            timerWork.secondsP = (int)(timerWork.timeInSecondsP % 60);
            timerWork.minutsP = (int)(timerWork.timeInSecondsP / 60f);
            WinText.text = string.Format("{0:00}:{1:00}", winutes, winseconds) + "/" + string.Format("{0:00}:{1:00}", winutes, winseconds);
            WinTexyMoney.text = string.Empty + BraviLinetting.WinMoney;
            int money = BraviLinetting.Money + BraviLinetting.WinMoney;
            BraviLinetting.SetMoney(money);

        }
        if (typeGame == TypeGame.NumberMurders)
        {
            WinText.text = string.Empty + parameter + "/" + parameter;
            WinTexyMoney.text = string.Empty + BraviLinetting.WinMoney;
            int money = BraviLinetting.Money + BraviLinetting.WinMoney;
            BraviLinetting.SetMoney(money);
        }
    }
}
