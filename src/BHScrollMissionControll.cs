/*
 * Snaps a horizontally scrolled strip to one of five mission panels once the mouse or touch is
 * released. The panel in focus grows and the others shrink. Each frame in the normal menu state,
 * the strip's x position selects a 300-unit band. Content is pulled toward that band's centre, and
 * every panel's scale eases toward full or half size.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHScrollMissionControll : MonoBehaviour
{

    public RectTransform Content;
    public Transform panel_1;
    public Transform panel_2;
    public Transform panel_3;
    public Transform panel_4;
    public Transform panel_5;
    public float offsetY;
    private bool touch;
    public BHMissionPanelControll missionScript;

    void OnEnable()
    {

        // Panels restart at full size each time the view opens. Any panel not in focus then
        // shrinks to half size over the following frames.
        this.panel_1.localScale = new Vector3(1f, 1f, 1f);
        this.panel_2.localScale = new Vector3(1f, 1f, 1f);
        this.panel_3.localScale = new Vector3(1f, 1f, 1f);
        this.panel_4.localScale = new Vector3(1f, 1f, 1f);
        this.panel_5.localScale = new Vector3(1f, 1f, 1f);
    }

    void Update()
    {
        if (NMenu.Instance.State == NMenu.NMenuState.Normal)
        {
            // While the button is held, the user drags freely; snapping only runs after release.
            touch = Input.GetMouseButton(0);
            if (!this.touch)
            {
                // Bands split at -750, -1050, -1350 and -1650, with centres 300 apart from -600 to
                // -1800. For example, x = -820 falls in the second band and moves 5 units a frame
                // toward -900, arriving in 16 frames. At an exact boundary such as -750, no band
                // matches, so nothing moves and every panel shrinks.
                if (this.Content.anchoredPosition.x > -750f)
                {
                    this.Content.anchoredPosition = Vector2.MoveTowards(this.Content.anchoredPosition, new Vector2(-600f, offsetY), 5f);
                    // Lerping by a quarter of the remaining gap each frame approaches the target
                    // scale smoothly, never landing on it exactly.
                    this.panel_1.localScale = Vector3.Lerp(this.panel_1.localScale, new Vector3(1f, 1f, 1f), 0.25f);
                    // Both alpha lerps have constant arguments. The panel in focus always gets
                    // 0.9955 and the others 0.5545.
                    this.panel_1.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0.55f, 0.01f);
                }
                else
                {
                    this.panel_1.localScale = Vector3.Lerp(this.panel_1.localScale, new Vector3(0.5f, 0.5f, 1f), 0.25f);
                    this.panel_1.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1f, 0.01f);
                }
                if (this.Content.anchoredPosition.x < -750f && this.Content.anchoredPosition.x > -1050f)
                {
                    this.Content.anchoredPosition = Vector2.MoveTowards(this.Content.anchoredPosition, new Vector2(-900f, offsetY), 5f);
                    this.panel_2.localScale = Vector3.Lerp(this.panel_2.localScale, new Vector3(1f, 1f, 1f), 0.25f);
                    this.panel_2.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0.55f, 0.01f);
                }
                else
                {
                    this.panel_2.localScale = Vector3.Lerp(this.panel_2.localScale, new Vector3(0.5f, 0.5f, 1f), 0.25f);
                    this.panel_2.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1f, 0.01f);
                }
                if (this.Content.anchoredPosition.x < -1050f && this.Content.anchoredPosition.x > -1350f)
                {
                    this.Content.anchoredPosition = Vector2.MoveTowards(this.Content.anchoredPosition, new Vector2(-1200f, offsetY), 5f);
                    this.panel_3.localScale = Vector3.Lerp(this.panel_3.localScale, new Vector3(1f, 1f, 1f), 0.25f);
                    this.panel_3.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0.55f, 0.01f);
                }
                else
                {
                    this.panel_3.localScale = Vector3.Lerp(this.panel_3.localScale, new Vector3(0.5f, 0.5f, 1f), 0.25f);
                    this.panel_3.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1f, 0.01f);
                }
                if (this.Content.anchoredPosition.x < -1350f && this.Content.anchoredPosition.x > -1650f)
                {
                    this.Content.anchoredPosition = Vector2.MoveTowards(this.Content.anchoredPosition, new Vector2(-1500f, offsetY), 5f);
                    this.panel_4.localScale = Vector3.Lerp(this.panel_4.localScale, new Vector3(1f, 1f, 1f), 0.25f);
                    this.panel_4.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0.55f, 0.01f);
                }
                else
                {
                    this.panel_4.localScale = Vector3.Lerp(this.panel_4.localScale, new Vector3(0.5f, 0.5f, 1f), 0.25f);
                    this.panel_4.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1f, 0.01f);
                }
                if (this.Content.anchoredPosition.x < -1650f)
                {
                    this.Content.anchoredPosition = Vector2.MoveTowards(this.Content.anchoredPosition, new Vector2(-1800f, offsetY), 5f);
                    this.panel_5.localScale = Vector3.Lerp(this.panel_5.localScale, new Vector3(1f, 1f, 1f), 0.25f);
                    this.panel_5.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(1f, 0.55f, 0.01f);
                }
                else
                {
                    this.panel_5.localScale = Vector3.Lerp(this.panel_5.localScale, new Vector3(0.5f, 0.5f, 1f), 0.25f);
                    this.panel_5.GetComponent<CanvasGroup>().alpha = Mathf.Lerp(0.55f, 1f, 0.01f);
                }

            }

        }
    }
}
