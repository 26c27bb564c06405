/*
 * Runs a reward popup tied to rewarded-video ads. Every 5 s the reward button is enabled only
 * while an ad is ready. StartEnergy and StartGold mark which reward is pending and ask the
 * matching controller to show an ad. SetGold and SetEnergy act only for the pending kind, turning
 * on its visual and arming show. GetReward then plays tweens and, after 0.1 s of real time, grants
 * gold or energy. Update fades the panel toward visible or hidden depending on show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NotificationReward : MonoBehaviour
{

    public EnergyControll energyControll;
    public RewardController RC;
    public RewardControllerGold RCG;

    public CanvasGroup panel;
    [Header("Tween")]
    public TweenTransform goldTween;
    public TweenTransform energyTween;

    public TweenScale goldTweenS;
    public TweenScale energyTweenS;

    public GameObject goldG;
    public GameObject evergyG;

    /// <summary>
    /// Amount of gold added each time a gold reward is collected.
    /// </summary>
    public int RewatdGoldCount;

    private bool show;
    private bool gold;
    private bool energy;

    public Button rewardButton;

    [Header("MacLinks")]
    string[] link = { "https://apps.example/app/game-1?ls=1&mt=12",
            "https://apps.example/app/game-1?ls=1&mt=12",
           "https://apps.example/app/game-2?ls=1&mt=12",
           "https://apps.example/app/game-3?ls=1&mt=12",
           "https://apps.example/app/game-4?ls=1&mt=12",
           "https://apps.example/app/game-5?ls=1&mt=12",
           "https://apps.example/app/game-6?ls=1&mt=12",
           "https://apps.example/app/game-7?ls=1&mt=12",
           "https://apps.example/app/game-8?ls=1&mt=12",
           "https://apps.example/app/game-9?ls=1&mt=12",
           "https://apps.example/app/game-10?ls=1&mt=12",
           "https://apps.example/app/game-11?ls=1&mt=12",
           "https://apps.example/app/game-12?ls=1&mt=12",
           "https://apps.example/app/game-13?ls=1&mt=12" };



    void Start()
    {
        // Starts at once and repeats every 5 s; CheckRewardReady is called by name.
        InvokeRepeating("CheckRewardReady", 0f, 5f);
    }

   private void CheckRewardReady()
    {
        if (AMEvents.Ad.RewardedVideo.IsReady()) rewardButton.interactable = true;
        else rewardButton.interactable = false;
    }



    public void StartEnergy()
    {
        Voronki.RewardVideoViewed();
        gold = false;
        // The two flags are exclusive, so only the Set method for this kind does anything.
        energy = true;
        RC.Show();
    }

    public void StartGold()
    {
        gold = true;
        energy = false;
        RCG.Show();
    }

    public void SetGold()
    {
        if (gold)
        {
            show=true;
            goldG.SetActive(true);
            evergyG.SetActive(false);
            goldTween.ResetToBeginning();
            // The scale tween stays off until AccrualGold plays it forward.
            goldTweenS.enabled = false;
        }

    }

    public void SetEnergy()
    {
        if (energy)
        {
            show = true;
            goldG.SetActive(false);
            evergyG.SetActive(true);
            energyTween.ResetToBeginning();
            energyTweenS.enabled = false;
        }

    }


    /// <summary>
    /// Both coroutines start if both objects are active; the Set methods keep just one active.
    /// Only the first tap on a shown reward takes it.
    /// </summary>
    public void GetReward()
    {
        if (!show) return;
        show = false;
        if (goldG.activeSelf)
        {
            StartCoroutine(AccrualGold());
        }
        if (evergyG.activeSelf)
        {
            StartCoroutine(AccrualEnergy());
        }
    }

    IEnumerator AccrualEnergy()
    {
        energyTween.PlayForward();
        energyTweenS.PlayForward();
        // Realtime waiting still runs when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        // Passes 2 to energyControll.SetEnergy.
        energyControll.SetEnergy(2);
        show = false;
        yield return null;
    }

    IEnumerator AccrualGold()
    {
        goldTween.PlayForward();
        goldTweenS.PlayForward();
        yield return new WaitForSecondsRealtime(0.1f);
        // For example, 500 money and RewatdGoldCount 50 store 550.
        int money = BraviLinetting.Money + RewatdGoldCount;
        BraviLinetting.SetMoney(money);
        show = false;
        yield return null;
    }

    private void Update()
    {
        if (show)
        {
            if (panel.alpha <1)
            {
                // At 0.1 per frame, a fade from 0 to 1 takes 10 frames.
                panel.alpha =Mathf.MoveTowards(panel.alpha,1f,0.1f);
            }
            panel.gameObject.SetActive(true);
        }
        else
        {
            if (panel.alpha > 0)
            {
                panel.alpha = Mathf.MoveTowards(panel.alpha, 0, 0.1f);
            }
            else
            {
                // The panel is deactivated only once alpha reaches 0, so the fade-out stays
                // visible.
                panel.gameObject.SetActive(false);
            }
        }
    }


}
