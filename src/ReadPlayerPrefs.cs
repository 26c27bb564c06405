/*
 * On start, writes into uiText the integer stored under the playerPrefs key, passing 0 as the
 * default; the text is not refreshed afterward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadPlayerPrefs : MonoBehaviour
{
    public Text uiText;
    public string playerPrefs;

    private void Start()
    {
        uiText.text = PlayerPrefsHelper.GetInt(playerPrefs, 0).ToString();
    }
}
