/*
 * Binds a UI button to the dog: a click calls SwichState on the first BHDogControll found, and the
 * button image changes sprite whenever dogevent reports a state change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHDogInterfaceControll : MonoBehaviour {

    public BHDogControll DC;
    public bl_Hud blhud;
    public Button button;
    public Image dogImage;
    public Sprite ActiveButton;
    public Sprite InactiveButton;


    void Start () {

       DC = (BHDogControll)FindObjectOfType(typeof(BHDogControll));
        if (DC)
        {
            blhud = DC.GetComponent<bl_Hud>();
            button.onClick.AddListener(DC.SwichState);
            BHDogControll.dogevent.AddListener(SwichButton);
            SwichButton();
        }

    }

    /// <summary>
    /// dogevent is static and outlives this object, so the listener is removed here.
    /// </summary>
    void OnDestroy() { BHDogControll.dogevent.RemoveListener(SwichButton); }

  /// <summary>
  /// Normal gets the inactive sprite and Search the active one; Attack and End leave the current
  /// sprite as it is.
  /// </summary>
  void SwichButton()
    {
        if (DC.state == BHDogControll.State.Normal)
        {
            if (dogImage.sprite != InactiveButton)
            {
                dogImage.sprite = InactiveButton;
            }
        }
        if (DC.state == BHDogControll.State.Search)
        {
            if (dogImage.sprite != ActiveButton)
            {
                dogImage.sprite = ActiveButton;
            }
        }
    }
}
