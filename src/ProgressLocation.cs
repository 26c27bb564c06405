/*
 * Sums BraviLinetting.GetStars over every BHTemplateUI.instance.playerPref entry and shows the
 * total and a percentage of 25. The division is integer division before rounding, so 7 stars gives
 * 28%.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressLocation : MonoBehaviour

{
    public Text progressText;
    public Text progressStars;
    private int stars;

    void Start()
    {
        Invoke();
    }

    public void Invoke()
    {

        stars = 0;
        for (int i = 0; i < BHTemplateUI.instance.playerPref.Length; i++)
        {
            stars = stars + BraviLinetting.GetStars(BHTemplateUI.instance.playerPref[i]);
        }

        progressStars.text = stars.ToString();
        float percent = Mathf.Round(stars * 100 / 25);
        progressText.text = percent.ToString() + "%";
    }
}
