/*
 * Runs one level: on Awake it loads the current map and level's mission from BHLevelInfo. It
 * schedules spawning of the level's objects and an optional trophy at objects tagged Respawn, and
 * builds one HUD panel per mission task. Progress arrives through Scoring, which updates matching
 * tasks, their counters and flag animations, and recounts how many required tasks are done. A
 * countdown ticks in Update while the menu is Normal and schedules a loss at zero. The door
 * listener wins only when every required task is done, which pays the reward, saves stars and
 * unlocks the next level.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BHGameLogics : MonoBehaviour
{
	/// <summary>
	/// Last instance to run Awake; gives static access to this component.
	/// </summary>
	public static BHGameLogics instance;


	/// <summary>
	/// Countdown state: timeInSecondsP holds the remaining seconds, and minutsP and secondsP split
	/// it for display. Label shows the time normally, and Label2 replaces it in red for the last
	/// six seconds.
	/// </summary>
	[System.Serializable]
	public class Timer
	{
		public float TimeLevel;
		public Text Label;
		public Text Label2;

		[HideInInspector]
		public float timeInSecondsP;
		[HideInInspector]
		public int minutsP;
		[HideInInspector]
		public int secondsP;
	}
	[Header ("Timer")]
	public Timer timerWork;

	/// <summary>
	/// money is filled with the level's reward only when the level is won; Tmoney shows it with a G
	/// suffix.
	/// </summary>
	[System.Serializable]
	public class Parameters
	{
		[HideInInspector]
		internal int money;

		public Text Tmoney;
		public Text TotalMoneyWin;
	}
	[Header ("Parameters")]
	public Parameters parameters;

	[System.Serializable]
	public class Panels{
		public GameObject hud;		
		public GameObject gamePanel;
		public CanvasGroup missionPanel;
	}
	[Header ("Panels")]
	public Panels panels;

	[Header ("Mission")]
	private Mission mission = new Mission();
	private List<GameObject> missionPanels = new List<GameObject>();
	private List<Text> missionText = new List<Text>();
	public Transform missionSlot;
	public GameObject missionSpecimen;
	/// <summary>
	/// missionSprite[i] is the icon for task i, so it needs an entry for every task with a nonzero
	/// count.
	/// </summary>
	public Sprite[] missionSprite;


	/// <summary>
	/// Respawn points, found once in Spawn and reused by TrophySpawn.
	/// </summary>
	private GameObject[] respawns;
	public Transform spawnSlot;

	private bool done, timeoff;
	/// <summary>
	/// Number of required tasks done as of the last CheckComplitedMission; PickUpDoor compares it
	/// to decide a win.
	/// </summary>
	private int doneProgres;

	private int skin;
	/// <summary>
	/// Keeps the completion panel in CheckComplitedMission to a single instance.
	/// </summary>
	private bool exit;


	void Awake()
	{
		instance = this;		
		Initialization();
		// Removed again in OnDestroy, so a destroyed level no longer receives door events.
		PickUpEvents.leftDoorEvent.AddListener (PickUpDoor);
	}
	void OnDestroy()
	{
		PickUpEvents.leftDoorEvent.RemoveListener (PickUpDoor);
	}
	void Start()
	{
		TimerInit();
		// Sends one point to any counted task keyed "miss"; tasks with other keys are untouched.
		Scoring("miss",1);
	}

	void Update()
	{
		// The timer only ticks while the menu is in the Normal state; timeoff stops it after it
		// first reaches zero, so TimeOver is raised once.
		if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
		{
			if(!timeoff)
				TimerWork();			
		}
		// The HUD and game panel follow the menu state every frame, shown only during Normal.
		if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
		{
			if (panels.hud.activeSelf)
				panels.hud.SetActive(false);
			if (panels.gamePanel.activeSelf)
				panels.gamePanel.SetActive(false);
		}
		else
		{
			if (!panels.hud.activeSelf)
				panels.hud.SetActive(true);
			if (!panels.gamePanel.activeSelf)
				panels.gamePanel.SetActive(true);
		}
	}

	/// <summary>
	/// For each objectSpawn entry of the current level, creates count copies at random Respawn
	/// points. Each copy is nudged by 0 or 1 unit on x and z, because the integer Random.Range
	/// excludes its upper bound. Copies are parented to spawnSlot and take the prefab's name
	/// instead of the clone name.
	/// </summary>
	void Spawn()
	{
		if (respawns == null)
			respawns = GameObject.FindGameObjectsWithTag ("Respawn");
		for (int i = 0; i < BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].objectSpawn.Length; i++) {
			GameObject thing = BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].objectSpawn [i].spawnObject;
			for (int j = 0; j < BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].objectSpawn [i].count; j++) {
				int x = Random.Range (0, respawns.Length);
				GameObject Go = Instantiate (thing, new Vector3 (respawns [x].transform.position.x+Random.Range(0,2), respawns [x].transform.position.y, respawns [x].transform.position.z+Random.Range(0,2)), respawns [x].transform.rotation);
				Go.transform.parent = spawnSlot;
				Go.name = thing.name;
			}
		}		
	}
	/// <summary>
	/// Places the level's trophy prefab, if one is set, at a random Respawn point and marks its
	/// BHAnimalsLogic as the trophy. It reads respawns, which Spawn fills, and Initialization
	/// schedules Spawn first.
	/// </summary>
	void TrophySpawn()
	{
		if (BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].trophyObject.trophyObject) {
			int x = Random.Range (0, respawns.Length);
			GameObject thing = BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].trophyObject.trophyObject;
			GameObject Go = Instantiate (thing, respawns [x].transform.position, respawns [x].transform.rotation);
			Go.transform.parent = spawnSlot;
			Go.name = thing.name;
			Go.GetComponent<BHAnimalsLogic> ().trophy = true;
		}
	}

	void TimerInit()
	{
		if(BHLevelInfo.instance)
			timerWork.timeInSecondsP = BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].parametersLevel.time*60;
		// One immediate tick so the label shows the starting time before the first Update.
		TimerWork();	
	}

	void TimerWork()
	{
		timerWork.timeInSecondsP -= Time.deltaTime;
		// Example: 75.4 seconds left gives secondsP 15 and minutsP 1, shown as 01:15.
		timerWork.secondsP = (int)(timerWork.timeInSecondsP % 60);
		timerWork.minutsP =  (int)(timerWork.timeInSecondsP / 60);
		timerWork.Label.text = string.Format("{0:00}:{1:00}", timerWork.minutsP, timerWork.secondsP); 
		if (timerWork.timeInSecondsP<=6)
		{
			timerWork.Label2.color = Color.red;
			timerWork.Label.gameObject.SetActive(false);
			timerWork.Label2.gameObject.SetActive(true);
			timerWork.Label2.text = string.Format("{0:00}:{1:00}", timerWork.minutsP, timerWork.secondsP); 
		}	
		// TimeOver only schedules OnLost; timeoff stops further ticks from Update.
		if (timerWork.timeInSecondsP <= 0)
		{
			TimeOver();
			timeoff = true;
		}
	}

	void Initialization()
	{
		// mission has no tasks when BHLevelInfo is absent, so MissionInformaion makes no panels.
		mission = new Mission();
		if (BHLevelInfo.instance) {
			mission = BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].mission;
			// Without level data there is nothing to spawn.
			Invoke("Spawn",0);
			Invoke("TrophySpawn",0);
		}
		doneProgres = 0;
		MissionInformaion();
	}

	/// <summary>
	/// Resets each task's progress and instantiates one panel from missionSpecimen under
	/// missionSlot per task, appending to missionPanels and missionText in task order. Tasks with
	/// count 0 still get a hidden panel, so indexes stay aligned. Child 0 of a panel holds the icon
	/// and child 1 the flag. Counted tasks show value/count text, while toggle tasks hide child 1
	/// instead.
	/// </summary>
	void MissionInformaion()
	{
		for(int i=0;i<mission.task.Count;i++){
			mission.task[i].value=0;
			mission.task[i].done=false;

			GameObject mis = Instantiate(missionSpecimen,missionSpecimen.transform.position,missionSpecimen.transform.rotation);
			missionPanels.Add(mis);
			mis.transform.parent=missionSlot;
			// Reparenting can alter scale, so it is reset to 1.
			mis.transform.localScale = new Vector3(1,1,1);
			if (mission.task [i].count == 0)
				mis.SetActive (false);
			else
			{
				mis.SetActive(true);
				GameObject info = missionPanels[i].transform.GetChild(0).gameObject;
				Image imgL = info.GetComponent<Image>();
				imgL.sprite = missionSprite[i];				
			}		

			missionText.Add(mis.GetComponentInChildren<Text>());
			if (!mission.task [i].toggleType) {
				missionText [i].text = mission.task [i].value.ToString () + "/" + mission.task [i].count.ToString ();			
			}
			else
			{
				GameObject flagA = missionPanels[i].transform.GetChild(1).gameObject;
				flagA.SetActive(false);
			}
		}		
	}

	/// <summary>
	/// Adds value to every task whose key matches and whose count is above zero, so one key can
	/// advance several tasks. The key "skin" also adds to skin.
	/// </summary>
	public void Scoring(string key, int value)
	{
		for(int i=0;i<mission.task.Count;i++){
			if((mission.task[i].count>0)&& (mission.task[i].key == key))
			{
				PointsCount(i,value);
			}

		}	
		if (key == "skin")
			skin += value;
	}

	/// <summary>
	/// Once value reaches count the task is done: toggle tasks get a full flag at once, and the
	/// coroutine animates and hides the panel. Below count the flag is emptied and completion is
	/// rechecked. Example: count 3 and value 2, plus 1, gives 3, so the task is done.
	/// </summary>
	void PointsCount (int index, int amount)
	{		
		mission.task[index].value+=amount;
		if (mission.task [index].value >= mission.task [index].count) {
			mission.task [index].done = true;
			FlagsActive (index);
			StartCoroutine (FlagsActiveE (index));
		} else {
			mission.task [index].done = false;
			FlagsInActive(index);
		}
		if (!mission.task [index].toggleType) {
			missionText [index].text = mission.task [index].value.ToString () + "/" + mission.task [index].count.ToString ();			
		}
	}
	void FlagsActive (int index)
	{
		if (mission.task [index].toggleType) {
			GameObject flag = missionPanels [index].GetComponentInChildren<flag> ().gameObject;
			Image flagImg = flag.gameObject.GetComponent<Image> ();
			flagImg.fillAmount = 1;
			CheckComplitedMission ();
		}
	}

	/// <summary>
	/// After a 3-second pause the flag fills over one second, with fill equal to elapsed time
	/// capped at 1. The CanvasGroup added here then fades from 1 to 0 over two seconds, and the
	/// panel is deactivated. Nothing advances while timeScale is 0. Panels that are already
	/// inactive are skipped.
	/// </summary>
	IEnumerator FlagsActiveE (int index)
	{
		if (missionPanels [index].gameObject.activeSelf) {
			GameObject flag = missionPanels [index].GetComponentInChildren<flag> ().gameObject;
			Image flagImg = flag.gameObject.GetComponent<Image> ();
			CanvasGroup panelGroup = missionPanels [index].gameObject.AddComponent<CanvasGroup> ();
			float elapsedTime = 0;
			float alpha = 0;
			bool checkedMission = false;
			yield return new WaitForSeconds (3);
			while (true) {
				flagImg.fillAmount = Mathf.MoveTowards (0, 1f, elapsedTime / 1f);
				elapsedTime += Time.deltaTime*Time.timeScale;							
				if (flagImg.fillAmount == 1) {					
					// The mission is checked once, when the flag is first full, not on every frame
					// of the fade.
					if (!checkedMission)
						CheckComplitedMission ();
					checkedMission = true;
					if (panelGroup != null) {
						panelGroup.alpha = Mathf.MoveTowards (1, 0, alpha / 2);
						alpha += Time.deltaTime*Time.timeScale;
						if (panelGroup.alpha == 0) {
							missionPanels [index].gameObject.SetActive (false);
							yield break;
						}
					}
				}
				yield return null;
			}
		}		
		yield return null;
	}

	/// <summary>
	/// Empties the flag of task index and recounts completion.
	/// </summary>
	void FlagsInActive (int index)
	{
		GameObject flag = missionPanels [index].GetComponentInChildren<flag> ().gameObject;
		Image flagImg = flag.gameObject.GetComponent<Image> ();
		flagImg.fillAmount = 0;
		CheckComplitedMission ();
	}

	/// <summary>
	/// doneProgres counts done, counted, non-additional tasks afresh on each check; it is reset to
	/// zero whenever not all are done.
	/// </summary>
	void CheckComplitedMission(){
		doneProgres = 0;
		for(int i=0;i<mission.task.Count;i++){
			if( (mission.task[i].count>0)&&(mission.task[i].done)&&(!mission.task[i].additionally) ){
				doneProgres++;
			}
		}
		// all counts required tasks: those with a nonzero count that are not additional.
		int all = 0;
		for(int i=0;i<mission.task.Count;i++){
			if( (mission.task[i].count>0)&&(!mission.task[i].additionally) ){
				all++;
			}
		}
		// StatCompliteMission is called once per done required task whenever at least all minus 2
		// are done. Example: with 5 required tasks and 3 done, it runs 3 times.
		for(int i=0;i<mission.task.Count;i++){
			if( (mission.task[i].count>0)&&(mission.task[i].done)&&(!mission.task[i].additionally)&& doneProgres >= (all - 2))
				CageCreater.StatCompliteMission ();
		}
		// When every required task is done, one extra panel is added with its flag hidden. With no
		// required tasks, all is 0 and this holds at once.
		if (doneProgres >= all) {
			if (!exit) {
				GameObject mis = Instantiate (missionSpecimen, missionSpecimen.transform.position, missionSpecimen.transform.rotation);
				missionPanels.Add (mis);
				mis.transform.parent = missionSlot;
				mis.transform.localScale = new Vector3 (1, 1, 1);
				mis.SetActive (true);
				GameObject flagA = mis.transform.GetChild (1).gameObject;
				flagA.SetActive (false);
				exit = true;
			}
		}
		else
		{
			doneProgres = 0;
		}			
	}		

	/// <summary>
	/// Adds the level's reward to the stored balance through BraviLinetting and shows the reward
	/// amount.
	/// </summary>
	void SetMoney()
	{
		parameters.money = BHLevelInfo.instance.location[BraviLinetting.Map].mission[BraviLinetting.ThisLevel].parametersLevel.money;
		int money = BraviLinetting.Money + parameters.money;
		BraviLinetting.SetMoney(money);
		parameters.Tmoney.text = parameters.money.ToString()+" G";
	}
	/// <summary>
	/// Starts at one star; remaining time above a quarter of the level time gives 2, and above a
	/// third gives 3. Example: 240 seconds total and 70 left gives 2. Each done task's
	/// additionallyStars is added, the total is capped at 5, and the saved count only ever rises.
	/// </summary>
	void StarCount()
	{
		int Stars = 0;
		Stars = 1;
		if (timerWork.timeInSecondsP > BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].parametersLevel.time * 60/4f)
			Stars = 2;
		if (timerWork.timeInSecondsP > BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].parametersLevel.time * 60/3f)
			Stars = 3;

		for(int i=0;i<mission.task.Count;i++){			
			if( (mission.task[i].count>0)&&(mission.task[i].done)&&(mission.task[i].additionallyStars>0) ){
				Stars += mission.task[i].additionallyStars;
			}
		}
		if (Stars > 5)
			Stars = 5;
		if(BraviLinetting.GetStars(BraviLinetting.GetStarsName())< Stars)
			BraviLinetting.SetStars(BraviLinetting.GetStarsName(),Stars);

		BHTemplateUI.instance.ActivateNextLevel();
	}

	/// <summary>
	/// Acts only on true. It wins when doneProgres covers every required task. Otherwise it hides
	/// the mission panel, plays "no" and restores the panel 0.25 seconds later through Falled.
	/// </summary>
	public void PickUpDoor(bool value){
		Debug.Log("PickUpDoor OnWon value = "+value);
		if (value) {
			int all = 0;
			for(int i=0;i<mission.task.Count;i++){			
				if( (mission.task[i].count>0)&&(!mission.task[i].additionally) ){
					all++;
				}
			}
			if (doneProgres >= all) {
				Invoke ("OnWon", 0);
			} else {
				Invoke ("Falled", 0.25f);
				panels.missionPanel.alpha = 0;
				SoundPlayer.Instance.Play ("no", 1);
			}
		}
	}
	void Falled()
	{
		panels.missionPanel.alpha = 1;
	}
	/// <summary>
	/// The loss screen follows after a 2-second delay.
	/// </summary>
	public void TimeOver()
	{
		Invoke("OnLost",2);
	}
	public void OnLost()
	{		
		// Guard so a repeated call doesn't replay the loss.
		if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Loss)
		{
			NGameMenu.Instance.OnLost();
			SoundPlayer.Instance.Play("lose", 1);
		}
	}
	public void OnWon()
	{
		// Guard so money and stars are granted once per win.
		if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Win){
			SetMoney();
			StarCount();
			NGameMenu.Instance.OnWon();
			SoundPlayer.Instance.Play("win", 1);
		}
	}
}
