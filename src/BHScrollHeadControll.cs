/*
 * Turns a horizontal scroll of six panels into a snapping carousel. While the primary mouse button
 * or touch is up, Update finds which 400-unit band Content's x lies in and glides Content to that
 * band's centre. It also grows that band's panel, shrinks the others and records its slot in
 * ChooseIndex. A click sound plays each time ChooseIndex takes a new value, and OnEnable resets
 * all panels to full size.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class BHScrollHeadControll : MonoBehaviour
{
    public RectTransform Content;
    public Transform panel_1;
    public Transform panel_2;
    public Transform panel_3;
    public float strength = 0.1f;

    public Transform panel_4;

    public Transform panel_5;
    public Transform panel_6;

    public int ChooseIndex = 0;

    private int index = 0;
    public float offsetY = 0.0f;

    private bool touch;

    private void OnEnable()
    {
        panel_1.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_2.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_3.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_4.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_5.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_6.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    void Update()
    {
        // While the button is held, the scroll view follows the drag and ChooseIndex does not
        // change.
        touch = Input.GetMouseButton(0);

        if (!touch)
        {
            // Bands use strict bounds centred on 1000, 600, 200, -200, -600 and -1000 for panel_1
            // to panel_6. An x exactly on a boundary, such as -400, or beyond plus or minus 1200,
            // matches no band, so nothing snaps and every panel shrinks.
            if (Content.anchoredPosition.x < -800.0f && Content.anchoredPosition.x > -1200.0f)
            {
                // Content moves at most 15 units per frame, so from -650 it reaches -600 in four
                // frames.
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(-1000, offsetY), 15.0f);
                // Lerp by 0.25 closes a quarter of the remaining gap each frame.
                panel_6.localScale = Vector3.Lerp(panel_6.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);

                ChooseIndex = 5;
                // With fixed arguments this is always 0.9925 (1 - 0.75 * 0.01), while unselected
                // panels get 0.2575.
                panel_6.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.25f, 0.01f);
            }
            else
            {
                panel_6.localScale = Vector3.Lerp(panel_6.localScale, new Vector3(0.5f, 0.5f, 0.1f), 0.25f);

                // Each panel needs a CanvasGroup component, fetched again on every frame.
                panel_6.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.25f, 1, 0.01f);
            }
            if (Content.anchoredPosition.x < -400.0f && Content.anchoredPosition.x > -800.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(-600, offsetY), 15.0f);
                panel_5.localScale = Vector3.Lerp(panel_5.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);

                ChooseIndex = 4;
                panel_5.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.25f, 0.01f);
            }
            else
            {
                panel_5.localScale = Vector3.Lerp(panel_5.localScale, new Vector3(0.5f, 0.5f, 0.1f), 0.25f);

                panel_5.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.25f, 1, 0.01f);
            }

            if (Content.anchoredPosition.x < 0.0f && Content.anchoredPosition.x > -400.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(-200, offsetY), 15.0f);
                panel_4.localScale = Vector3.Lerp(panel_4.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);

                ChooseIndex = 3;
                panel_4.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.25f, 0.01f);
            }
            else
            {
                panel_4.localScale = Vector3.Lerp(panel_4.localScale, new Vector3(0.5f, 0.5f, 0.1f), 0.25f);
                panel_4.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.25f, 1, 0.01f);
            }
            if (Content.anchoredPosition.x < 400.0f && Content.anchoredPosition.x > 0.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(200, offsetY), 15.0f);
                panel_3.localScale = Vector3.Lerp(panel_3.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);

                ChooseIndex = 2;
                panel_3.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.25f, 0.01f);
            }
            else
            {
                panel_3.localScale = Vector3.Lerp(panel_3.localScale, new Vector3(0.5f, 0.5f, 0.1f), 0.25f);

                panel_3.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.25f, 1, 0.01f);
            }
            if (Content.anchoredPosition.x < 800.0f && Content.anchoredPosition.x > 400.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(600, offsetY), 15.0f);
                panel_2.localScale = Vector3.Lerp(panel_2.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);

                ChooseIndex = 1;
                panel_2.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.25f, 0.01f);
            }
            else
            {
                panel_2.localScale = Vector3.Lerp(panel_2.localScale, new Vector3(0.5f, 0.5f, 0.1f), 0.25f);

                panel_2.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.25f, 1, 0.01f);
            }
            // panel_1 sits in the right-most band, so a higher x means a lower ChooseIndex.
            if (Content.anchoredPosition.x < 1200.0F && Content.anchoredPosition.x > 800.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(1000, offsetY), 15.0f);
                panel_1.localScale = Vector3.Lerp(panel_1.localScale, new Vector3(1.0f, 1.0f, 1.0f), 0.25f);

                ChooseIndex = 0;
                panel_1.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.25f, 0.01f);
            }
            else
            {
                panel_1.localScale = Vector3.Lerp(panel_1.localScale, new Vector3(0.5f, 0.5f, 0.1f), 0.25f);

                panel_1.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.25f, 1, 0.01f);
            }
        }

        // index holds the last slot that played a click, so the sound plays once per change and
        // not on every frame.
        if (index != ChooseIndex)
        {
            index = ChooseIndex;
            SoundPlayer.Instance.PlayClick();            
        }
    }
}
