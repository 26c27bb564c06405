/*
 * Drives a row of zoom-level buttons and a slider marker. Clicking a button or calling ZoomDelta
 * goes through Swich, which stores the level, moves the marker's target and forwards the level to
 * FPSInputMobileController.ZoomAdjust. Update glides the marker toward the chosen button and fades
 * label colours. When a weapon is chosen, ShowZoomButton shows only as many buttons as count holds
 * for that weapon.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BHZoomSlider : MonoBehaviour
{
    public Transform Slider;
    public Button[] zoomButton;
    public int zoomList;
    private Transform target;
    public int[] count;

    private List<Text> zoomText = new List<Text>();

    private void OnEnable()
    {
        BHWeaponEventAggregator.chooseWeaponEvent.AddListener(ShowZoomButton);
    }

    private void OnDisable()
    {
        BHWeaponEventAggregator.chooseWeaponEvent.RemoveListener(ShowZoomButton);
    }

    void Start()
    {
        for (int i = 0; i < zoomButton.Length; i++)
        {
            // Copies the index so each listener captures its own value; capturing i would give
            // every handler the loop's final value.
            int x = i;
            zoomButton[i].onClick.AddListener(() => Swich(x));
            zoomText.Add(zoomButton[i].GetComponentInChildren<Text>());
        }
        // Starts at level 0, which applies zoom 0 and moves the marker.
        Swich(0);
    }

    private void Update()
    {
        if (target && Slider.position != target.position)
        {
            // Moves at most 7.5 units per frame, not scaled by frame time.
            Slider.position = Vector3.MoveTowards(Slider.position, target.position, 7.5f);
        }

        for (int i = 0; i < zoomButton.Length; i++)
        {
            if (zoomList != i)
            {
                // Each frame closes 10% of the colour gap, so the selected label drifts to black
                // and the rest drift to white.
                zoomText[i].color = Color.Lerp(zoomText[i].color, Color.white, 0.1f);
            }
            else
            {
                zoomText[i].color = Color.Lerp(zoomText[i].color, Color.black, 0.1f);
            }
        }
    }

    public void ZoomDelta(int plus)
    {
        if (plus > 0)
        {
            // If the current gun has count 3, levels 0 to 2 exist, so a further step up from 2 is
            // ignored.
            if (zoomList < count[BraviLinetting.Gun] - 1)
            {
                Swich(zoomList += 1);
            }
        }
        else if (zoomList > 0)
        {
            Swich(zoomList -= 1);
        }
    }

    public void Swich(int i)
    {
        zoomList = i;
        target = zoomButton[i].transform;
        FPSInputMobileController.ZoomAdjust(i);
    }

    public void ShowZoomButton(int index)
    {
        // This local shadows the count array field and holds the button total for the chosen
        // weapon.
        int count = this.count[index];
        for (int i = 0; i < zoomButton.Length; i++)
        {
            // Buttons past the weapon's count are hidden. zoomList is not changed here.
            if (i < count)
                zoomButton[i].gameObject.SetActive(true);
            else if (zoomButton[i])
                zoomButton[i].gameObject.SetActive(false);
        }
    }
}
