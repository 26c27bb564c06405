/*
 * Refreshes one achievement row from saved progress each time it is enabled or Check is called. It
 * reads the progress saved under key, then shows either a percent and partial bar or the done text
 * and colour. A claimed flag saved under key + count + "istaken" hides the reward button. If the
 * flag is not set, the button shows the coin amount and can only be pressed once progress reaches
 * the goal. GetPrize adds the coins, saves the claimed flag and hides the button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;


[Serializable]
public class AchivementsUnlock : MonoBehaviour
{
    public GameObject DesableObject;
    public Text Progress;
    public Image ProgressBar;
    public string key;
    public float count;
    public Color DoneColor;
    [Header("Награда за ачивки")]
    public Button getPrize;
    public int value=100;
    internal int prizeReady;
  
    public void Check()
    {
        // Runs the same refresh as OnEnable, so the row can be updated while it is already active.
        OnEnable();
    }


    void OnEnable()
    {
        float achieved = (PlayerPrefsHelper.GetFloat(key, 0)); //get achivment value
        // Percent of goal, e.g. achieved 3 with count 4 gives 75; count must be non-zero.
        float progress = (achieved) * 100 / count;
        // Example flag key: key "kills" with count 10 reads "kills10istaken".
        if (PlayerPrefsHelper.GetBool(key + count + "istaken"))
        {
            // Runs on every refresh of a row whose reward is already claimed.
            Voronki.AchievmentDone(key, count);
            if (getPrize.gameObject != null)
            {
                getPrize.gameObject.SetActive(false);
                prizeReady = 0;
            }
        }
        else if(getPrize.gameObject != null)
        {
            getPrize.gameObject.SetActive(true);
            // this.value is the coin reward; achieved is the achievement progress.
            getPrize.gameObject.transform.GetChild(1).GetComponentInChildren<Text>().text = this.value + "G";
        }
        if (achieved >= count)
        {
            DesableObject.SetActive(false);
            ProgressBar.fillAmount = 1;
            Progress.text = Localizator.isInited ? Localizator.GetString("done") : "Done";
            Progress.color = DoneColor;
            // The button is enabled only when the goal is reached and the reward is unclaimed; prizeReady
            // is 1 then.
            if (getPrize.gameObject != null&& getPrize.gameObject.activeSelf == true)
            {
                getPrize.interactable = true;
                prizeReady = 1;
            }
        }
        else
        {
            // "0.#" keeps at most one decimal, e.g. 2 of 3 gives "66.7%".
            Progress.text = string.Format("{0:0.#}", progress) + "%";
            ProgressBar.fillAmount = progress / 100;
            if (getPrize.gameObject != null)
            {
                getPrize.interactable = false;
            }
        }
    }
    public void GetPrize()
    {
        getPrize.gameObject.SetActive(false);
        int money = BraviLinetting.Money + value;
        BraviLinetting.SetMoney(money);
        // Saving this flag makes every later refresh take the claimed branch and keep the button
        // hidden.
        PlayerPrefsHelper.SetBool(key + count + "istaken", true);
        prizeReady = 0;
    }

}
