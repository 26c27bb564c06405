/*
 * Shows the money held by BraviLinetting in every label, reading prefs in Awake and refreshing on
 * each MoneyChanged while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHCoinLabel : MonoBehaviour
{
    public static BHCoinLabel instance;
    public TweenScale scale;

    [Header("Money")]
    public int SetPlayerPrefsMoney;
    public Text[] moneyLabel; 

    public int money
    {
        get { return BraviLinetting.Money; }
    }

    void OnEnable()
    {
        BraviLinetting.MoneyChanged += MoneyLabels;
    }

    void Awake()
    {
        instance = this;
        BraviLinetting.ReadPrefs();
    }
    void Start()
    {
        // A nonzero inspector value overwrites the saved money at every start; 0 keeps it.
        if (SetPlayerPrefsMoney != 0)
        {
            BraviLinetting.SetMoney(SetPlayerPrefsMoney);
        }
        MoneyLabels();
    }
    public void MoneyLabels()
    {
        for (int i = 0; i < moneyLabel.Length; i++)
        {
            moneyLabel[i].text = string.Empty + money;
        } 
    }

    public void PlayTween()
    {
        scale.PlayForward(); 
    }

    void OnDisable()
    {
        BraviLinetting.MoneyChanged -= MoneyLabels;
    }
}
