/*
 * Turns a scroll of five weapon panels into a snapping selector whose chosen slot is a WeaponName
 * value saved to BraviLinetting. OnEnable places Content at the saved gun's slot and resets panel
 * scales. While the primary button or touch is up, Update glides Content to its band's centre at 5
 * units per frame, grows that panel and shrinks the rest. Whenever ChooseIndex differs from the
 * saved gun, it is saved and a click plays.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class BHScrollWeaponControll : MonoBehaviour
{
    public RectTransform Content;
    public Transform panel_1;
    public Transform panel_2;
    public Transform panel_3;
    public float strength = 0.1f;

    public Transform panel_4;

    public Transform panel_5;

    public int ChooseIndex = 0;

    public float offsetY = 0.0f;

    private bool touch;

    private void OnEnable()
    {
        // These positions match the snap centres in Update, so the saved gun's panel starts
        // centred; a gun value with no case leaves Content where it was.
        switch (BraviLinetting.Gun)
        {
            case (int)WeaponName.Rifle:
                Content.anchoredPosition = new Vector2(1000, offsetY);
                break;

            case (int)WeaponName.Glock:
                Content.anchoredPosition = new Vector2(600, offsetY);
                break;

            case (int)WeaponName.Ak_47:
                Content.anchoredPosition = new Vector2(200, offsetY);
                break;

            case (int)WeaponName.Mp5:
                Content.anchoredPosition = new Vector2(-200, offsetY);
                break;

            case (int)WeaponName.M16:
                Content.anchoredPosition = new Vector2(-600, offsetY);
                break;
        }
        // Until a snap sets it, the chosen slot is the saved gun, so a held touch saves nothing.
        ChooseIndex = BraviLinetting.Gun;
        panel_1.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_2.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_3.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_4.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        panel_5.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    void Update()
    {
        touch = Input.GetMouseButton(0);

        // During a drag the carousel is left alone, but the save check at the end of Update still
        // runs.
        if (!touch)
        {
            // This first band spans 800 units, from -1200 to -400, so anything in it snaps to -600
            // and M16; the other bands are 400 wide, centred on -200, 200, 600 and 1000.
            if (Content.anchoredPosition.x < -400.0f && Content.anchoredPosition.x > -1200.0f)
            {
                // At 5 units per frame, Content needs 100 frames to go from -1100 to -600.
                Content.anchoredPosition = Vector2.MoveTowards(
                    Content.anchoredPosition, new Vector2(-600, offsetY), 5.0f);
                panel_5.localScale = Vector3.Lerp(
                    panel_5.localScale, new Vector3(1.0f, 1.0f, 0.0f), 0.25f);
                // ChooseIndex holds WeaponName values, not panel positions, so SetGun can take it
                // as it is.
                ChooseIndex = (int)WeaponName.M16;
                // Fixed arguments give fixed alphas: 0.9955 for the snapped panel and 0.5545 for
                // the others.
                panel_5.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.55f, 0.01f);
            }
            else
            {
                panel_5.localScale = Vector3.Lerp(
                    panel_5.localScale, new Vector3(0.5f, 0.5f, 0.0f), 0.25f);
                panel_5.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1, 0.01f);
            }
            if (Content.anchoredPosition.x < 0.0f && Content.anchoredPosition.x > -400.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(-200, offsetY), 5.0f);
                panel_4.localScale = Vector3.Lerp(panel_4.localScale, new Vector3(1.0f, 1.0f, 0.0f), 0.25f);
                ChooseIndex = (int)WeaponName.Mp5;
                panel_4.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.55f, 0.01f);
            }
            else
            {
                panel_4.localScale = Vector3.Lerp(panel_4.localScale, new Vector3(0.5f, 0.5f, 0.0f), 0.25f);
                panel_4.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1, 0.01f);
            }
            if (Content.anchoredPosition.x < 400.0f && Content.anchoredPosition.x > 0.0f)
            {
                // From 350, Content reaches 200 in 30 frames.
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(200, offsetY), 5.0f);
                panel_3.localScale = Vector3.Lerp(panel_3.localScale, new Vector3(1.0f, 1.0f, 0.0f), 0.25f);
                ChooseIndex = (int)WeaponName.Ak_47;
                panel_3.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.55f, 0.01f);
            }
            else
            {
                panel_3.localScale = Vector3.Lerp(panel_3.localScale, new Vector3(0.5f, 0.5f, 0.0f), 0.25f);

                panel_3.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1, 0.01f);
            }
            if (Content.anchoredPosition.x < 800.0f && Content.anchoredPosition.x > 400.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(600, offsetY), 5.0f);
                panel_2.localScale = Vector3.Lerp(panel_2.localScale, new Vector3(1.0f, 1.0f, 0.0f), 0.25f);
                ChooseIndex = (int)WeaponName.Glock;
                panel_2.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.55f, 0.01f);
            }
            else
            {
                panel_2.localScale = Vector3.Lerp(panel_2.localScale, new Vector3(0.5f, 0.5f, 0.0f), 0.25f);
                panel_2.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1, 0.01f);
            }
            // Past 1200 on the right nothing snaps, so every panel shrinks and ChooseIndex keeps
            // its last value.
            if (Content.anchoredPosition.x < 1200.0F && Content.anchoredPosition.x > 800.0f)
            {
                Content.anchoredPosition = Vector2.MoveTowards(Content.anchoredPosition, new Vector2(1000, offsetY), 5.0f);
                panel_1.localScale = Vector3.Lerp(panel_1.localScale, new Vector3(1.0f, 1.0f, 0.0f), 0.25f);
                ChooseIndex = (int)WeaponName.Rifle;
                panel_1.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1, 0.55f, 0.01f);
            }
            else
            {
                panel_1.localScale = Vector3.Lerp(panel_1.localScale, new Vector3(0.5f, 0.5f, 0.0f), 0.25f);
                panel_1.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1, 0.01f);
            }
        }

        // Saves the gun whenever ChooseIndex differs; before the first snap ChooseIndex is the
        // saved gun, set in OnEnable.
        if (BraviLinetting.Gun != ChooseIndex)
        {
            BraviLinetting.SetGun(ChooseIndex);

            SoundPlayer.Instance.PlayClick();
        }
    }
}
