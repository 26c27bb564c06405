/*
 * Shows a danger indicator through a static instance. SetDanger sets the danger flag and target.
 * While the menu state is Normal, Update fades the canvas group in and turns the arrow toward the
 * target's screen position. Once the group is fully visible, a 10-second countdown starts, shown
 * on two fill images. At expiry the target's parent BHAnimalsLogic gets OnEscape, and the
 * indicator clears and fades out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BH_Danger : MonoBehaviour
{
    public static BH_Danger instance;
    public bool Danger;
    public CanvasGroup dangerIndicator;
    public float speedExtinction;
    public Transform Tdanger;
    public Transform target;
    public Transform Ticone;
    public Camera camera;
    public float ang;
    public Image inidicator01;
    public Image inidicator02;
    /// <summary>
    /// Seconds left; reset to 10 after each timeout or cleared danger.
    /// </summary>
    private float timeDanger = 10;

    void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        camera = Camera.main;
    }
	
	void Update ()
    {
        // Outside the Normal state both the fade and the countdown are frozen.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            if (Danger)
            {
                if (dangerIndicator.alpha < 1)
                {
                    dangerIndicator.alpha = Mathf.MoveTowards(dangerIndicator.alpha, 1, speedExtinction);
                }
                if (dangerIndicator.alpha == 1)
                {
                    // The countdown only runs once the indicator is fully visible.
                    timeDanger -= Time.deltaTime;
                    // With 7.5 seconds left, both fills show 0.75.
                    inidicator01.fillAmount = timeDanger / 10;
                    inidicator02.fillAmount = timeDanger / 10;
                    if (timeDanger < 0f)
                    {
                        Danger = false;
                        if (target != null) target.GetComponentInParent<BHAnimalsLogic>().OnEscape();
                        target = null;
                        timeDanger = 10;
                    }
                }
                if (target)
                {
                    Vector3 pos = target.transform.position;
                    if (camera.enabled)
                    {
                        Vector3 dir = camera.WorldToScreenPoint(pos);
                        // A point behind the camera has negative z; negating the whole vector
                        // flips it so it still yields a usable direction.
                        if (dir.z < 0) dir = dir * -1;
                        // The angle is measured from the screen origin at bottom-left, then
                        // shifted by ang.
                        float angle = Mathf.Atan2(dir.y, dir.x);
                        angle -= ang;
                        // Closes 10% of the rotation gap each frame.
                        transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg), 0.1f);
                        // Keeps the icon upright while its parent turns.
                        Ticone.transform.rotation = Quaternion.Euler(0, 0, 0);
                    }
                }
            }
            else if (dangerIndicator.alpha > 0)
            {
                dangerIndicator.alpha = Mathf.MoveTowards(dangerIndicator.alpha, 0, speedExtinction);
            }
        }
	}

    public void SetDanger(bool value, Transform dan)
    {
        // A call with the current target is ignored, value included. A danger ended here resets
        // the timer for the next danger, as a timed-out one does.
        if (dan != target)
        {
            Danger = value;
            target = dan;
            if (!value) timeDanger = 10;
        }
    }

    public static ContainerFloat DangerEvent = new ContainerFloat();
}
/// <summary>
/// Serializable-style UnityEvent carrying a float, used by the static DangerEvent.
/// </summary>
public class ContainerFloat : UnityEvent<float> { }
