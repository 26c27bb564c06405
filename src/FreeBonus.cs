/*
 * Gives a coin bonus that can be claimed again only after a waiting period. The next claim time is
 * kept as a date string through PlayerPrefsHelper. Start parses it; if that time has passed, it
 * shows the panel and enables the prize button, otherwise it shows an hours:minutes:seconds
 * countdown that Inited refreshes every second. GetPrize adds the coins, stores now plus
 * waitingTime minutes and runs Start again to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeBonus : MonoBehaviour
{
    public GameObject bonusPanel;
    public Button prizeButton;
    public Text TimerText;
    public Text ButtonTimerText;
    
    [Header("Время ожидания бонуса в минутах")]
    public int waitingTime;
    [Header("Количество монеток даваемых за бонус")]
    public int value;

    private System.DateTime newBonusTime;
    private System.DateTime currTime;
    string newBonusStr;

    void Start()
    {
        // With no stored date the default is the current time, so the first bonus is available at
        // once.
        newBonusStr = GetNewBonusDate();
        // Parsing uses the current culture, the same one the default DateTime.ToString used when
        // saving.
        newBonusTime = System.DateTime.Parse(newBonusStr);

        bonusPanel.SetActive(false);

        prizeButton.interactable = false;
        prizeButton.GetComponentInChildren<Text>().color = new Color32(141, 141, 141, 255);

        currTime = System.DateTime.Now;
        System.TimeSpan interval = newBonusTime.Subtract(currTime);

        // Ready once no whole second is left, days included.
        if ((interval.Days <= 0) && (interval.Hours <= 0) && (interval.Minutes <= 0) && (interval.Seconds <= 0))
        {
            bonusPanel.SetActive(true);
            TimerText.text = Localizator.GetString("Get a prize");
            ButtonTimerText.text = Localizator.GetString("Get a prize");
            prizeButton.interactable = true;
            prizeButton.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            // The countdown counts whole hours, days included, so 25 hours remaining shows as 25:00:00.
            TimerText.text = string.Format("{0}:{1}:{2}", ((int)interval.TotalHours).ToString("00"), interval.Minutes.ToString("00"), interval.Seconds.ToString("00"));
            ButtonTimerText.text = string.Format("{0}:{1}:{2}", ((int)interval.TotalHours).ToString("00"), interval.Minutes.ToString("00"), interval.Seconds.ToString("00"));
            prizeButton.interactable = false;
            prizeButton.GetComponentInChildren<Text>().color = new Color32(141, 141, 141, 255);

            // Polling starts only in the not-ready branch; once the time passes, Inited enables
            // the button but keeps running until GetPrize cancels it.
            InvokeRepeating("Inited", 1f, 1f);
        }
    }

    void Inited()
    {
        currTime = System.DateTime.Now;
        System.TimeSpan interval = newBonusTime.Subtract(currTime);

        // Uses the same readiness test as Start, but does not open bonusPanel.
        if ((interval.Days <= 0) && (interval.Hours <= 0) && (interval.Minutes <= 0) && (interval.Seconds <= 0))
        {
            TimerText.text = Localizator.GetString("Get a prize");
            ButtonTimerText.text = Localizator.GetString("Get a prize");
            prizeButton.interactable = true;
            prizeButton.GetComponentInChildren<Text>().color = Color.white;
        }
        else
        {
            TimerText.text = string.Format("{0}:{1}:{2}", ((int)interval.TotalHours).ToString("00"), interval.Minutes.ToString("00"), interval.Seconds.ToString("00"));
            ButtonTimerText.text = string.Format("{0}:{1}:{2}", ((int)interval.TotalHours).ToString("00"), interval.Minutes.ToString("00"), interval.Seconds.ToString("00"));
            prizeButton.interactable = false;
            prizeButton.GetComponentInChildren<Text>().color = new Color32(141, 141, 141, 255);
        }
    }

    public static string GetNewBonusDate()
    {
        return PlayerPrefsHelper.GetString("DateBonusNew", System.DateTime.Now.ToString());
    }

    /// <summary>
    /// Stores now plus min minutes; a min of 0 makes the bonus ready at once.
    /// </summary>
    public static void SetNewBonusDate(int min)
    {
        System.DateTime now = System.DateTime.Now;
        System.DateTime newBonusTime = now.AddMinutes(min);

        PlayerPrefsHelper.SetString("DateBonusNew", newBonusTime.ToString());
    }

    public void GetPrize()
    {
        // GetPrize does no readiness check of its own; claims are gated only by the button's
        // interactable state.
        int temp = BraviLinetting.Money + value;
        BraviLinetting.SetMoney(temp);

        newBonusStr = GetNewBonusDate();
        newBonusTime = System.DateTime.Parse(newBonusStr);

        // The refresh is cancelled before Start runs, since Start would otherwise add a second
        // InvokeRepeating.
        CancelInvoke("Inited");

        // With a waitingTime of 60, the redrawn countdown starts at about 00:59:59, because a
        // little time passes between saving and Start.
        SetNewBonusDate(waitingTime);
        Start();
    }

    public void OpenPanel()
    {
        bonusPanel.SetActive(true);
    }

    public void ClosePanel()
    {
        bonusPanel.SetActive(false);
    }
}
