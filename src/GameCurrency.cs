using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class GameCurrency
{
    [Header("Money")]
    public int SetPlayerPrefsMoney;
    public Text[] moneyLabel;// can add more Text when need to split the scene

    public int money
    {
        get
        {
            // Read on each access, never cached, so labels show the value current at call time.
            return BraviLinetting.Money;
        }
    }

    public void MoneyLabels()
    {
        for (int i = 0; i < moneyLabel.Length; i++)
        {
            moneyLabel[i].text = "" + money;
        }
    }
}
