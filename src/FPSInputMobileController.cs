/*
 * Feeds on-screen stick input to the FPSController each frame and exposes static entry points that
 * forward button presses to the GunHanddle on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(FPSController))]
public class FPSInputMobileController : MonoBehaviour
{
    public static FPSInputMobileController instance;
    public static GunHanddle gunHanddle;
    private FPSController FPSmotor;

    private void Awake()
    {
        instance = this;
        FPSmotor = GetComponent<FPSController>();
        // The static wrappers below use this reference, so they only work after Awake has run.
        gunHanddle = GetComponent<GunHanddle>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Outside the normal weapon and menu states, zero input is sent so the player stops moving
        // and aiming instead of keeping the last value. Look axes are scaled to a tenth.
        if (BHWeaponEventAggregator.state == BHWeaponEventAggregator.State.normal && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            FPSmotor.Aim(new Vector2(CnControls.CnInputManager.GetAxis("HorizontalX") / 10, CnControls.CnInputManager.GetAxis("VerticalY") / 10));
            FPSmotor.Move(new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), 0, CnControls.CnInputManager.GetAxis("Vertical")));
        }
        else
        {
            FPSmotor.Aim(Vector2.zero);
            FPSmotor.Move(Vector3.zero);
        }
    }

    public static void OnShot()
    {
        gunHanddle.Shoot();
    }

    public static void OnReload()
    {
        gunHanddle.Reload();
    }

    public static void OnZoom()
    {
        gunHanddle.Zoom();
    }

    public static void SwichGun()
    {
        gunHanddle.SwitchGun();
    }

    public static void ZoomAdjust(int value)
    {
        gunHanddle.ZoomAdjust(value);
    }
}
