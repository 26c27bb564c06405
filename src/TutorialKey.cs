/*
 * Serializable settings for one tutorial step: four key codes, a GameObject, and a completion flag
 * stored in PlayerPrefsHelper under isTutorCompletedName.
 */
using UnityEngine;

[System.Serializable]
public class TutorialKey {

    public bool isTutorCompleted { get { return PlayerPrefsHelper.GetBool(isTutorCompletedName); } set { PlayerPrefsHelper.SetBool(isTutorCompletedName, value); } }
    public string isTutorCompletedName;

    public KeyCode input01;
    public KeyCode input02;
    public KeyCode input03;
    public KeyCode input04;

    public GameObject Object;
}
