/*
 * Runs the tutorial's scoring and finish. Awake subscribes to the exp, coin and resource-harvest
 * events and OnDestroy removes the same three, while coins and experience accumulate with an
 * animated label. The first harvest schedules Win two seconds later, which saves the totals and
 * tells NGameMenu and BHTemplateUI about the win, and Update then fades the back image toward
 * opaque.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BHTutorialLevelLogic : MonoBehaviour
{
	[Serializable]
	public class Coins
	{
		public  int coins;
		public  TweenPosition CoinsAnim;
		public  Text CoinLabel;
	}	

	[Serializable]
	public class Experience
	{
		public  int experience;
		public  TweenPosition ExperienceAnim;
		public  Text ExpLabel;
	}

	public GameObject tutorialObj;
	
	public Image back;	

	private bool win;

	public Coins coin;
	public Experience experience;
	public Levels level;
	private Color fullAlpha = new Color(1.0f,1.0f,1.0f,1.0f);

	void Awake()
	{
		BHEventAggregator.exp.AddListener(Exp);
		BHEventAggregator.coin.AddListener(Coin);
		BHEventAggregator.resourceHarvested.AddListener(GatheringResources);
	}

	void OnDestroy()
	{
		BHEventAggregator.exp.RemoveListener(Exp);
		BHEventAggregator.coin.RemoveListener(Coin);
		BHEventAggregator.resourceHarvested.RemoveListener(GatheringResources);
	}

	void Start () 
	{
		if(level == null)
		{
			if (GameObject.Find("Levels") == null) 
			{
				CDebug.LogError ("I can not find the level controller");
			}
			else
			{
				level = GameObject.Find ("Levels").GetComponent<Levels> ();
			}
		}
	}

	void Update()
	{
		if(win && back.color != fullAlpha)
		{
			// Each frame covers 1% of the remaining gap, so the fade slows as it nears full alpha.
			back.color = Color.Lerp(back.color,fullAlpha,0.01f);
		}
	}
	
	public void Coin(int value)
	{
		coin.coins += value;
		coin.CoinLabel.text = value + "!";
		coin.CoinsAnim.PlayForward ();
	}

	public void Exp(int value)
	{
		experience.ExpLabel.text = "+" + value +  "!";
		experience.experience += value;
		experience.ExperienceAnim.PlayForward ();
	}


	/// <summary>
	/// The die argument is ignored; the first harvest ends the tutorial, a later one wins no more.
	/// </summary>
	public void GatheringResources(GameObject die)
	{
		if (!win)
			On_Won();
		win = true;
    }

	public void On_Won()
	{				
		// Invoke finds Win by its name string, so renaming that method stops the win from firing.
		Invoke("Win",2.0f);
	}

	private void Win()
	{
		SavePrefs ();	
		NGameMenu.Instance.OnWon();
		BHTemplateUI.instance.WinEnabled();
	}

	void SavePrefs()
	{
		BraviLinetting.SetMoneyLevel (coin.coins);
		BraviLinetting.SetExpirienceLevel(experience.experience);
		// Money adds MoneyLevel, set on the line above from this level's coins; example: 50 saved
		// plus 20 collected stores 70.
		BraviLinetting.SetMoney(BraviLinetting.Money + BraviLinetting.MoneyLevel);	
		BraviLinetting.SetExpirience(BraviLinetting.Expirience + BraviLinetting.ExpirienceLevel);
		BraviLinetting.Tutorial(true);
	
	}
}
