/*
 * Static hooks record gameplay statistics in two places: BHGameLogics.instance.Scoring for the
 * current run, when that instance exists, and PlayerPrefs counters that persist across runs. Each
 * counter is read, incremented by one and written back, so a missing key starts from zero.
 */
using UnityEngine;

public class StatisticEvents : MonoBehaviour {

    // On Choose weapon
	public static void OnChooteWeapon()
	{
        if (BHGameLogics.instance != null)
        {
            BHGameLogics.instance.Scoring(BraviLinetting.Gun.ToString(), 1);
        }

        // The key is the Gun value's string form, so each weapon keeps its own total.
        int s = PlayerPrefs.GetInt(BraviLinetting.Gun.ToString()) + 1;
        PlayerPrefs.SetInt(BraviLinetting.Gun.ToString(), s);
    }

    // On Shot
    public static void OnShot()
    {
        int s = PlayerPrefs.GetInt("shot") + 1;
        PlayerPrefs.SetInt("shot", s);
    }

    // On Hit
    public static void OnHit()
    {
        int s = PlayerPrefs.GetInt("onhit") + 1;
        PlayerPrefs.SetInt("onhit", s);
    }

    // On Miss
    public static void Miss()
    {
        if (BHGameLogics.instance != null)
        {
            BHGameLogics.instance.Scoring("miss", -10);
        }
    }

    // Collect Trophy
    public static void SetSkins(BHAnimalsLogic animal)
    {
        if (BHGameLogics.instance != null)
        {
            // This run
            BHGameLogics.instance.Scoring("skin", 1);
            BHGameLogics.instance.Scoring("skin" + animal.gameObject.name, 1);

            // Trophy
            if (animal.trophy == true)
            {
                // Stores the trophy's key under the prefs name it carries; a later trophy with the
                // same SetPrefs overwrites it.
                PlayerPrefs.SetString(animal.trophySetting.SetPrefs, animal.trophySetting.key);
                BHGameLogics.instance.Scoring("trophy", 1);
            }

            // Total score
            int st = PlayerPrefsHelper.GetInt("Skin" + animal.name, 0) + 1;
            PlayerPrefsHelper.SetInt("Skin" + animal.name, st);
            int ast = PlayerPrefsHelper.GetInt("AllSkin", 0) + 1;
            PlayerPrefsHelper.SetInt("AllSkin", ast);
            
        }
    }
}
