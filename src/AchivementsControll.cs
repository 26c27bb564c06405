/*
 * Tracks achievement progress in one object that survives scene loads, loading saved values
 * through PlayerPrefsHelper when that object first wakes. Callers report progress with Event using
 * an achievement key; every matching entry that is not finished adds the amount and saves it. When
 * an entry reaches its goal, its finished flag is saved and a popup is filled in and slid into
 * view. ShowMessage sets a flag that Update follows each frame, moving the popup down to y 0 or
 * back up to y 100, and HideMessage clears that flag three seconds later.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Purchasing;

public class AchivementsControll : MonoBehaviour
{
    /// <summary>
    /// Set by the first copy to wake; any later copy destroys itself, so Event and CleraAchivement
    /// calls reach a single object.
    /// </summary>
    public static AchivementsControll instance;
    public Image icon;
    public Text title;
    public Text disctiption;
    public GameObject massageObject;
    public Achivements[] achivements;
    public bool massage = false;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Init();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Init()
    {
        for (int i = 0; i < achivements.Length; i++)
        {
            achivements[i].value = PlayerPrefsHelper.GetFloat(achivements[i].key, 0);
            // The finished flag is stored under the key joined with the goal, e.g. key "kills" and
            // count 10 give "kills10", so entries that share a key but have different goals keep
            // separate flags.
            achivements[i].Done = PlayerPrefsHelper.GetBool(achivements[i].key + achivements[i].count);
        }
    }

    /// <summary>
    /// Every entry with a matching key is updated, so tiers that share a key advance together.
    /// Example: value 8, count 10, valu 5 makes value 13 and saves it; 13 &gt;= 10 then marks the
    /// entry done, saves the flag and shows the popup. The sum is not capped at count.
    /// </summary>
    public void Event(string id, int valu)
    {
        for (int i = 0; i < achivements.Length; i++)
        {
            if (id == achivements[i].key)
            {
                // Finished entries are skipped here and in the next check, so later events neither
                // change their value nor show the popup again.
                if (achivements[i].value < achivements[i].count && !achivements[i].Done)
                {
                    achivements[i].value += valu;
                    PlayerPrefsHelper.SetFloat(achivements[i].key, achivements[i].value);
                }
                if (achivements[i].value >= achivements[i].count && !achivements[i].Done)
                {
                    achivements[i].Done = true;
                    PlayerPrefsHelper.SetBool(achivements[i].key + achivements[i].count, achivements[i].Done);
                    ShowMessage(i);
                }
            }
                
        }
    }

    public void CleraAchivement(string id)
    {
        for (int i = 0; i < achivements.Length; i++)
        { 
            if (id == achivements[i].key)
            {
                // Only unfinished entries are reset to zero; completed ones keep their saved
                // value.
                if (achivements[i].value < achivements[i].count && !achivements[i].Done)
                {
                    achivements[i].value = 0;
                    PlayerPrefsHelper.SetFloat(achivements[i].key, achivements[i].value);
                }
            }

        }
    }

    void ShowMessage(int index)
    {
        disctiption.text=Localizator.GetString(achivements[index].description);
        title.text = Localizator.GetString(achivements[index].title);
        icon.sprite = achivements[index].icon;
        massage = true;
        // The popup's target flips after three seconds, and Update then slides it back up.
        Invoke("HideMessage", 3);
        SoundPlayer.Instance.Play("win", 1f);
    }

    void HideMessage()
    {
        massage = false;   
    }

    // Update is called once per frame
    void Update()
    {
        if (massage)
        {
            // Moves at most 3 local units per frame toward y 0, so a full trip from 100 takes 34
            // frames; x and z are kept.
            if (massageObject.transform.localPosition != new Vector3(massageObject.transform.localPosition.x, 0, massageObject.transform.localPosition.z))
                massageObject.transform.localPosition = Vector3.MoveTowards(massageObject.transform.localPosition, new Vector3(massageObject.transform.localPosition.x, 0, massageObject.transform.localPosition.z), 3);
        }
        else
        {
            if (massageObject.transform.localPosition != new Vector3(massageObject.transform.localPosition.x, 100, massageObject.transform.localPosition.z))
                massageObject.transform.localPosition = Vector3.MoveTowards(massageObject.transform.localPosition, new Vector3(massageObject.transform.localPosition.x, 100, massageObject.transform.localPosition.z), 3);
        }
    }

    /// <summary>
    /// КЛАСС ВХОДЯЩИХ В ЭТУ ГЕЙМ-ОБЪЕКТ АЧИВОК
    /// value - текущая суммаризированная цифра по данной ачивке, хранится в PlayerPrefs
    /// </summary>
    [Serializable]
    public class Achivements
    {
        public string key;
        public string title;
        public string description;
        public Sprite icon;
        public float value;
        public float count;
        public bool Bool;
        public bool Done;
    }
}
