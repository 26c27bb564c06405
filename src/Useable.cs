using UnityEngine;
using UnityEngine.Events;

public partial class Useable : MonoBehaviour {

    /// <summary>
    /// A pickup shown as a clickable icon, or used on E, while the gun holder is within Radius.
    /// </summary>
    public bool hidden;
    float minSize;
    float maxSize;
    public float scale;

    public Texture2D Icon
    {
        get
        {
            if(Application.isMobilePlatform)
                return iconMobile;
            else
                return iconStandalone;
        }
    }

	public Texture2D iconMobile;
	public Texture2D iconStandalone;
	public float Radius;
	public bool HideWhenUsed;
    public bool UseAutoPickUp;
    public UnityEvent onUse;

	bool autoPickedUp;
	int eFrame = -1;

	void Awake()
	{
		// Icon size limits scale with screen height, 5% to 15%; with a 1080 px height that is 54
		// to 162 px.
		minSize = Screen.height * 0.05f;
		maxSize = Screen.height * 0.15f;
	}

	void OnGUI()
	{
		// Nothing shows or fires while hidden, with no gun holder, or while time is paused.
		if(!hidden && GunHanddle.instance && Time.timeScale > 0)
		{
            float r = Vector3.Distance(GunHanddle.instance.transform.position, transform.position);

            if (r < Radius)
			{
                if (!UseAutoPickUp)
                {
                    Rect iconRect;
                    if (TryGetRectByPosition(transform.position, r, out iconRect))
                    {
                        if (GUI.Button(iconRect, Icon, new GUIStyle()))
                        {
                            OnIconClick();
                        }
                    }
                    // E triggers use even when the icon could not be placed on screen; once a frame,
                    // as OnGUI runs several times a frame while the key stays down.
                    if (Input.GetKeyDown(KeyCode.E) && eFrame != Time.frameCount)
                    {
                        eFrame = Time.frameCount;
                        OnIconClick();
                    }
                }
                else
                {
                    // autoPickedUp makes auto pickup fire once per entry into range; leaving range clears it
                    // so returning fires again.
                    if (!autoPickedUp)
                    {
                        OnIconClick();
                        autoPickedUp = true;
                    }
                }
			}
            else
            {
                if (autoPickedUp)
                {
                    autoPickedUp = false;
                }
            }
		}
	}

    /// <summary>
    /// Places the icon over position in GUI coordinates (y counted from the top), centred on the
    /// point: maxSize next to the gun holder, shrinking to minSize at Radius. False with no main
    /// camera or when the point is behind it.
    /// </summary>
    bool TryGetRectByPosition(Vector3 position, float distance, out Rect rect)
    {
        rect = new Rect();
        Camera cam = Camera.main;
        if (cam == null)
            return false;
        Vector3 screen = cam.WorldToScreenPoint(position);
        if (screen.z < 0)
            return false;
        float t = Radius > 0 ? Mathf.Clamp01(distance / Radius) : 0f;
        float size = Mathf.Lerp(maxSize, minSize, t);
        rect = new Rect(screen.x - size / 2, Screen.height - screen.y - size / 2, size, size);
        return true;
    }

    public virtual void OnIconClick()
	{
		OnUse();
	}

	public virtual void OnUse()
	{
		// Hidden before the listeners run, so one that refuses the use can show it again.
		if(HideWhenUsed)
		{
			hidden = true;
		}
        onUse.Invoke();
	}
}
